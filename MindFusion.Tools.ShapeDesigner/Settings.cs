using System;
using System.Drawing;
using System.IO;
using System.Xml.Linq;

namespace MindFusion.Tools.ShapeDesigner
{
  /// <summary>
  /// The designer's display settings, kept in a file in the user's application data folder.
  /// Each setter applies its value to the designer at once.
  /// </summary>
  public class Settings
  {
    private MindFusion.Tools.ShapeDesignerCtrl.ShapeDesigner designer;

    public Settings(MindFusion.Tools.ShapeDesignerCtrl.ShapeDesigner designer)
    {
      this.designer = designer;
    }

    public static string FilePath
    {
      get
      {
        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
          "MindFusion.Tools.ShapeDesigner.settings");
      }
    }

    public Color BackgroundColor { set { designer.BackColor = value; } }
    public Color GridColor { set { designer.GridColor = value; } }
    public Color OutlineColor { set { designer.OutlineColor = value; } }
    public Color DecorationColor { set { designer.DecorationColor = value; } }
    public Color TextAreaContourColor { set { designer.TextAreaContourColor = value; } }
    public Color MainContourColor { set { designer.MainContourColor = value; } }
    public Color SelectionColor { set { designer.SelectionColor = value; } }
    public int GridSpacing { set { designer.GridSpacing = value; } }

    // The values last read from the designer, as they are written to the file.
    private XElement stored;

    /// <summary>
    /// Applies the saved settings to the designer. With no file, or one that cannot be read,
    /// the designer keeps its own defaults.
    /// </summary>
    public void Load()
    {
      XElement file;
      try
      {
        file = XElement.Load(FilePath);
      }
      catch (Exception)
      {
        return;
      }
      Func<string, Color?> color = name =>
        file.Attribute(name) != null ? Color.FromArgb((int)file.Attribute(name)) : (Color?)null;
      designer.BackColor = color("BackgroundColor") ?? designer.BackColor;
      designer.GridColor = color("GridColor") ?? designer.GridColor;
      designer.OutlineColor = color("OutlineColor") ?? designer.OutlineColor;
      designer.DecorationColor = color("DecorationColor") ?? designer.DecorationColor;
      designer.TextAreaContourColor = color("TextAreaContourColor") ?? designer.TextAreaContourColor;
      designer.MainContourColor = color("MainContourColor") ?? designer.MainContourColor;
      designer.SelectionColor = color("SelectionColor") ?? designer.SelectionColor;
      designer.GridSpacing = (int?)file.Attribute("GridSpacing") ?? designer.GridSpacing;
      designer.ShapeSize = (int?)file.Attribute("ShapeSize") ?? designer.ShapeSize;
      designer.RoundRectRadius = (int?)file.Attribute("RoundRectRadius") ?? designer.RoundRectRadius;
      designer.ShowGrid = (bool?)file.Attribute("ShowGrid") ?? designer.ShowGrid;
    }

    /// <summary>Takes the designer's current state, including what the menus set on it directly.</summary>
    public void LoadFromDesigner()
    {
      stored = new XElement("Settings",
        new XAttribute("BackgroundColor", designer.BackColor.ToArgb()),
        new XAttribute("GridColor", designer.GridColor.ToArgb()),
        new XAttribute("OutlineColor", designer.OutlineColor.ToArgb()),
        new XAttribute("DecorationColor", designer.DecorationColor.ToArgb()),
        new XAttribute("TextAreaContourColor", designer.TextAreaContourColor.ToArgb()),
        new XAttribute("MainContourColor", designer.MainContourColor.ToArgb()),
        new XAttribute("SelectionColor", designer.SelectionColor.ToArgb()),
        new XAttribute("GridSpacing", designer.GridSpacing),
        new XAttribute("ShapeSize", designer.ShapeSize),
        new XAttribute("RoundRectRadius", designer.RoundRectRadius),
        new XAttribute("ShowGrid", designer.ShowGrid));
    }

    public void Save()
    {
      if (stored == null)
        LoadFromDesigner();
      Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
      stored.Save(FilePath);
    }
  }
}
