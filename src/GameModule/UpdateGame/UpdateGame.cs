using System;
using System.Collections;

namespace GameModule.UpdateGame
{
    /// <summary>
    /// Runs the resource update of the start (NKUpdateGame: export, compare with the update server,
    /// download the differences) and calls back once it is complete. A failed file list or download
    /// asks the player and tries again.
    /// </summary>
    public class UpdateGame
    {
        private static UpdateGame _instance;

        public static UpdateGame Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new UpdateGame();
                }
                return _instance;
            }
        }

        public void StartUpdateGame(Action completed)
        {
            NKUpdateGame updater = NKUpdateGame.Instance;
            Action failed = () =>
            {
                string[] buttons = { LanguagesManager.Instance.GetLanguage("重试") };
                HotUpdateManager.Instance.ShowLightMsgBox(LanguagesManager.Instance.GetLanguage("提示"), LanguagesManager.Instance.GetLanguage("资源更新失败，请检查网络"), buttons, (i, go) =>
                {
                    go.SetActive(false);
                    updater.CheckAssetBundleList();
                }, false);
            };
            updater.AddStreamingAssetsLoadError(failed);
            updater.AddLoadErrorEvent(() => failed());
            updater.StartCoroutine(WaitCompleted(updater, completed));
            updater.CheckAssetBundleList();
        }

        private IEnumerator WaitCompleted(NKUpdateGame updater, Action completed)
        {
            while (!updater.UpdateGameCompleted)
            {
                yield return null;
            }
            completed();
        }
    }
}
