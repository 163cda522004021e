// Stands in for Excel: the Excel enumerations the add-in uses, with Excel's own numbers.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlReferenceStyle
    {
        xlA1 = 1,
        xlR1C1 = -4150
    }

    public enum XlBorderWeight
    {
        xlHairline = 1,
        xlThin = 2,
        xlMedium = -4138,
        xlThick = 4
    }

    public enum XlLineStyle
    {
        xlContinuous = 1,
        xlDash = -4115,
        xlDashDot = 4,
        xlDashDotDot = 5,
        xlDot = -4118,
        xlLineStyleNone = -4142
    }

    public enum XlArrangeStyle
    {
        xlArrangeStyleVertical = -4166
    }
}
