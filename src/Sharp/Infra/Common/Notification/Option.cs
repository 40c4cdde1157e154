/*
 * Dialog button sets; OK is 0, OKCancel is 1, and no member takes 2.
 */
namespace Sharp.Infra.Common.Notification
{
	public enum Option
	{
		OK,
		OKCancel,
		YesNoCancel = 3,
		YesNo = 4,
	}
}
