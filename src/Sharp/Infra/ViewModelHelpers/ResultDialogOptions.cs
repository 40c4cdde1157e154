/*
 * Dialog result choices; OKCancel is 2 here but 1 in Option, while OK, YesNoCancel and YesNo
 * match.
 */
namespace Sharp.Infra.ViewModelHelpers
{
    public enum ResultDialogOptions
    {
        OK,
        Cancel,
        OKCancel,
        YesNoCancel = 3,
        YesNo = 4,
    }
}
