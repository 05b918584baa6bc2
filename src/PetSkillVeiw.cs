using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 加载View
/// </summary>
public abstract class PetSkillVeiw
{
		/// <summary>
		/// 当前视图的根层
		/// </summary>
		public Transform transform;
		/// <summary>
		/// 当前的游戏物体
		/// </summary>
		public GameObject gameObject;

		/// <summary>
		/// 隐藏界面
		/// </summary>
		public abstract void Hide();


		/// <summary>
		/// 刷新界面
		/// </summary>
		public abstract void Refurbish();

		/// <summary>
		/// 初始化界面加载
		/// </summary>
		public abstract void Init();


		public PetSkillVeiw()
		{

		}


		/// <summary>
		/// 初始化界面
		/// </summary>
		public PetSkillVeiw(Transform transform)
		{
				this.transform = transform;
				gameObject = transform.gameObject;
				// Init runs inside the base constructor, before any derived constructor body, so
				// derived fields set there are not yet assigned.
				Init();//做调用：加载动态加载
		}

		/// <summary>
		/// 显示和隐藏界面
		/// </summary>
		/// <param name="isShow"></param>
		public virtual void Show(bool isShow)
		{
				if (isShow != gameObject.activeInHierarchy)
				{
						gameObject.SetActive(isShow);

				}
				//如果界面处于隐藏状态，调用Hide方法
				if (gameObject.activeSelf == false)
				{
						Hide();
				}
		}


		/// <summary>
		/// 界面从暂停恢复调用
		/// </summary>
		public abstract void Resume();

}
