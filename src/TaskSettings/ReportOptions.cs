/*
 * Holds the serializable settings for how the report marks changed cells, with one
 * ReportCellModify each for replaced, inserted and deleted cells. Each ReportCellModify stores
 * plain public fields that XML serialization writes: colors as "#RRGGBB" text and border weight
 * and style as Office Web Components enum values. XmlIgnore properties convert those fields on
 * demand into System.Drawing colors, a numeric width and GDI+ dash style, or the matching Excel
 * interop enums.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using Microsoft.Office.Interop.Owc11;
using Excel = Microsoft.Office.Interop.Excel;

namespace XlDiffLib.TaskSettings
{
  /// <summary>
  /// Class to set report options
  /// </summary>
  [Serializable]
  public class ReportOptions
  {
    public ReportCellModify replacedCellMd;
    public ReportCellModify insertedCellMd;
    public ReportCellModify deletedCellMd;

    /// <summary>
    /// Defaults mark inserted and deleted cells by background color and replaced cells by a border
    /// only; the other flag of each stays false.
    /// </summary>
    public ReportOptions()
    {
      insertedCellMd = new ReportCellModify();
      insertedCellMd.modifyBgColor = true;
      insertedCellMd.bgColor = "#90EE90";

      deletedCellMd = new ReportCellModify();
      deletedCellMd.modifyBgColor = true;
      deletedCellMd.bgColor = "#87CEFA";

      replacedCellMd = new ReportCellModify();
      replacedCellMd.modifyBorder = true;
      replacedCellMd.borderColor = "#FF6347";    
    }
  }

  [Serializable]
  public class ReportCellModify
  {
    /// <summary>
    /// With both flags off the cell is left as it is, which Modify reports as false.
    /// </summary>
    public bool modifyBgColor = false;
    
    public bool modifyBorder = false;

    /// <summary>
    /// Stored as "#" plus two hex digits each for red, green and blue; BgColor and BorderColor
    /// parse and write this form.
    /// </summary>
    public string bgColor = "#FFFFFF";

    public XlBorderWeight xlBorderWeight = XlBorderWeight.xlMedium;
    public XlLineStyle xlBorderStyle = XlLineStyle.xlContinuous;
    public string borderColor = "#000000";

    [XmlIgnore]
    public bool Modify
    {
      get { return modifyBgColor || modifyBorder; }
    }
    [XmlIgnore]
    public Color BgColor
    {
      get { return GetColorFromString(bgColor); }
      set { bgColor = GetStringFromColor(value); }
    }
    [XmlIgnore]
    public float BorderWeight
    {
      get 
      {
        // Maps the enum to a numeric width: thick 6, medium 4, thin and hairline 2, any other
        // value 0.
        float borderWeight = 0;
        switch (xlBorderWeight)
        {
          case XlBorderWeight.xlThick:
            borderWeight = 6;
            break;
          case XlBorderWeight.xlMedium:
            borderWeight = 4;
            break;
          case XlBorderWeight.xlThin:
          case XlBorderWeight.xlHairline:
            borderWeight = 2;
            break;
          default:
            borderWeight = 0;
            break;
        }
        return borderWeight; 
      }
    }
    [XmlIgnore]
    public Excel.XlBorderWeight ExBorderWeight
    {
      get
      {
        // Thick, medium, thin and hairline map by name; any other value keeps the Excel default of
        // medium.
        Excel.XlBorderWeight borderWeight = Excel.XlBorderWeight.xlMedium;
        switch (xlBorderWeight)
        {
          case XlBorderWeight.xlThick:
            borderWeight = Excel.XlBorderWeight.xlThick;
            break;
          case XlBorderWeight.xlMedium:
            borderWeight = Excel.XlBorderWeight.xlMedium;
            break;
          case XlBorderWeight.xlThin:
            borderWeight = Excel.XlBorderWeight.xlThin;
            break;
          case XlBorderWeight.xlHairline:
            borderWeight = Excel.XlBorderWeight.xlHairline;
            break;
          default:
            break;
        }
        return borderWeight;
        }
    }
    [XmlIgnore]
    public System.Drawing.Drawing2D.DashStyle BorderStyle
    {
      get
      {
        // Any style not listed maps to DashStyle.Custom.
        System.Drawing.Drawing2D.DashStyle style = System.Drawing.Drawing2D.DashStyle.Custom;
        switch (xlBorderStyle)
        {
          case XlLineStyle.xlDashDotDot:
            style = System.Drawing.Drawing2D.DashStyle.DashDotDot;
            break;
          case XlLineStyle.xlDashDot:
            style = System.Drawing.Drawing2D.DashStyle.DashDot;
            break;
          case XlLineStyle.xlDot:
            style = System.Drawing.Drawing2D.DashStyle.Dot;
            break;
          case XlLineStyle.xlDash:
            style = System.Drawing.Drawing2D.DashStyle.Dash;
            break;
          case XlLineStyle.xlContinuous:
            style = System.Drawing.Drawing2D.DashStyle.Solid;
            break;
          default:
            style = System.Drawing.Drawing2D.DashStyle.Custom;
            break;
        }
        return style;
      }
    }
    [XmlIgnore]
    public Excel.XlLineStyle ExBorderStyle
    {
      get
      {
        // Unlike BorderStyle, an unlisted style falls back to continuous here rather than to a
        // custom dash.
        Excel.XlLineStyle style = Excel.XlLineStyle.xlContinuous;
        switch (xlBorderStyle)
        {
          case XlLineStyle.xlDashDot:
            style = Excel.XlLineStyle.xlDashDot;
            break;
          case XlLineStyle.xlDashDotDot:
            style = Excel.XlLineStyle.xlDashDotDot;
            break;
          case XlLineStyle.xlDot:
            style = Excel.XlLineStyle.xlDot;
            break;
          case XlLineStyle.xlDash:
            style = Excel.XlLineStyle.xlDash;
            break;
          case XlLineStyle.xlContinuous:
            style = Excel.XlLineStyle.xlContinuous;
            break;
          default:
            style = Excel.XlLineStyle.xlContinuous;
            break;
        }
        return style;
      }
    }
    [XmlIgnore]
    public Color BorderColor
    {
      get { return GetColorFromString(borderColor); }
      set { borderColor = GetStringFromColor(value); }
    }
    private Color GetColorFromString(string strColor)
    {
      // Only 7-character strings are parsed, anything else gives Color.Empty; the first character
      // is not checked, and a pair that is not hex becomes 0 for that channel, so "#12ZZ34" gives
      // red 18, green 0, blue 52.
      if (strColor == null || strColor.Length != 7)
        return Color.Empty;

      string redHex = strColor.Substring(1, 2);
      string greenHex = strColor.Substring(3, 2);
      string blueHex = strColor.Substring(5, 2);

      int red= 0;
      int green=0;
      int blue=0;

      try { red = int.Parse(redHex, System.Globalization.NumberStyles.HexNumber) ;} catch {}
      try { green = int.Parse(greenHex, System.Globalization.NumberStyles.HexNumber) ;} catch {}
      try { blue = int.Parse(blueHex, System.Globalization.NumberStyles.HexNumber) ;} catch {}

      return Color.FromArgb(red, green, blue);
    }

    private string GetStringFromColor(Color val)
    {
      // Alpha is dropped and each channel is written as two uppercase hex digits, so
      // Color.FromArgb(10, 16, 255) becomes "#0A10FF", which GetColorFromString reads back.
      return "#" + val.R.ToString("X2") + val.G.ToString("X2") + val.B.ToString("X2");
    }


    public void CopyTo(ReportCellModify dest)
    {
      // A null target is ignored; all six serialized fields are copied, so every computed property
      // of dest follows from them.
      if (dest == null)
        return;
      dest.modifyBgColor = this.modifyBgColor;
      dest.modifyBorder = this.modifyBorder;
      dest.bgColor = this.bgColor;
      dest.xlBorderWeight = this.xlBorderWeight;
      dest.xlBorderStyle = this.xlBorderStyle;
      dest.borderColor = this.borderColor;
    }
  }
}
