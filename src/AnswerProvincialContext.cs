/*
 * UI context that opens the view registered as AnswerProvincialView.
 */
using UIFramework;

public class AnswerProvincialContext : BaseContext {

	public AnswerProvincialContext () : base(UIType.AnswerProvincialView)
	{
	}
}
