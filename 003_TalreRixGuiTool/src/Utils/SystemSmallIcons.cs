/*
 * Supplies small versions of the standard system icons. GetSmallIcon first loads a shared icon
 * resource by ordinal name at the system's small-icon size through user32. If that returns no
 * handle, it picks the matching SystemIcons icon and scales it with Transform. Each public
 * property is a thin call to GetSmallIcon for one IconType member.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TalreRix.GuiTool.Utils
{
  internal static class SystemSmallIcons
  {
    /// <summary>
    /// Values are used as resource ordinals, so GetSmallIcon turns Warning into the name "#101".
    /// </summary>
    private enum IconType
    {
      Application = 100,
      Warning = 101,
      Question = 102,
      Error = 103,
      Information = 104,
      WinLogo = 105,
      Shield = 106,
    }

    private const uint LR_SHARED = 0x00008000;

    [DllImport("user32.dll", CharSet=CharSet.Auto, SetLastError=true)]
    private static extern IntPtr LoadImage(IntPtr hinst, string lpszName, uint uType, int cxDesired, int cyDesired, uint fuLoad);


    [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
    public static extern int GetSystemMetrics(int nIndex);

    const int SM_CXSMICON = 49; // cx small icon 
    const int SM_CYSMICON = 50; // cy small icon


    /// <summary>
    /// Reads the small icon width and height from the system and loads the resource at that size
    /// with no module handle. It falls back to scaling the managed icon only when LoadImage returns
    /// no handle.
    /// </summary>
    private static Icon GetSmallIcon(IconType icon)
    {
      string name = "#" + icon.GetHashCode().ToString();

      int cx = GetSystemMetrics(SM_CXSMICON);
      int cy = GetSystemMetrics(SM_CYSMICON);

      IntPtr handle = LoadImage(IntPtr.Zero, name, 1, cx, cy, LR_SHARED);

      if (handle != IntPtr.Zero)
      {
        return Icon.FromHandle(handle);
      }

      Icon systemIcon = GetSystemIcon(icon);
      // The fallback icon is square, using the small icon width for both sides.
      Icon result = Transform(systemIcon, SystemInformation.SmallIconSize.Width);
      return result;
    }


    private static Icon GetSystemIcon(IconType icon)
    {
      switch (icon)
      {
        case IconType.Application:
          return SystemIcons.Application;
        case IconType.Warning:
          return SystemIcons.Warning;
        case IconType.Question:
          return SystemIcons.Question;
        case IconType.Error:
          return SystemIcons.Error;
        case IconType.Information:
          return SystemIcons.Information;
        case IconType.WinLogo:
          return SystemIcons.WinLogo;
        case IconType.Shield:
          return SystemIcons.Shield;
        default:
          // Reached only for a value outside the declared members.
          throw new NotImplementedException(icon.GetHashCode().ToString());
      }
    }


    /// <summary>
    /// Draws the source icon into a newSize by newSize bitmap with bicubic interpolation and wraps
    /// the bitmap's icon handle in an Icon.
    /// </summary>
    private static Icon Transform(Icon source, int newSize)
    {
      Bitmap bitmap = new Bitmap(newSize, newSize);
      using (Graphics graph = Graphics.FromImage(bitmap))
      {
        graph.InterpolationMode = InterpolationMode.HighQualityBicubic;
        graph.DrawImage(source.ToBitmap(), new Rectangle(Point.Empty, bitmap.Size));
      }
      return Icon.FromHandle(bitmap.GetHicon());
    }


    /// <summary>
    /// Each read calls GetSmallIcon again, so every access loads or builds a new Icon.
    /// </summary>
    public static Icon Appliaction
    {
      get
      {
        return GetSmallIcon(IconType.Application);
      }
    }


    public static Icon Warning
    {
      get
      {
        return GetSmallIcon(IconType.Warning);
      }
    }


    public static Icon Question
    {
      get
      {
        return GetSmallIcon(IconType.Question);
      }
    }


    public static Icon Error
    {
      get
      {
        return GetSmallIcon(IconType.Error);
      }
    }


    public static Icon Information
    {
      get
      {
        return GetSmallIcon(IconType.Information);
      }
    }


    public static Icon WinLogo
    {
      get
      {
        return GetSmallIcon(IconType.WinLogo);
      }
    }


    public static Icon Shield
    {
      get
      {
        return GetSmallIcon(IconType.Shield);
      }
    }
  }
}
