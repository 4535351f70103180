// Stand-in for the DevComponents DotNetBar UI library, written from the callers.
namespace DevComponents.DotNetBar
{
    /// <summary>Colour styles of the whole application.</summary>
    public enum eStyle { Office2010Blue, Office2010Silver, Office2010Black, VisualStudio2010Blue, Windows7Blue, Office2007VistaGlass, Metro }

    /// <summary>Style of a single item or control.</summary>
    public enum eDotNetBarStyle { Office2007, StyleManagerControlled }

    public enum eOrientation { Horizontal, Vertical }

    public enum eButtonStyle { Default, TextOnlyAlways, ImageAndText }

    public enum eImagePosition { Left, Right, Top, Bottom }

    /// <summary>Where a bar is docked; Document is the central document area.</summary>
    public enum eDockSide { None, Left, Right, Top, Bottom, Document }

    public enum eLayoutType { Toolbar, DockContainer }

    public enum eGrabHandleStyle { None, Caption }

    public enum eVerticalItemsAlignment { Top, Middle, Bottom }

    public enum eHorizontalItemsAlignment { Left, Center, Right }

    public enum eBarImageSize { Default, Medium, Large }

    public enum eCheckBoxPosition { Left, Right, Top, Bottom }

    public enum eCheckBoxStyle { CheckBox, RadioButton }

    public enum eItemDock { Left, Right, Top, Bottom }

    public enum eTabStripAlignment { Top }

    public enum eBorderType { None }

    public enum eColorSchemePart { PanelBorder, PanelBackground, ItemText, BarBackground, ItemPressedBackground, ItemPressedBackground2 }

    public enum eSplitterStyle { Office2007 }

    public enum eTooltipColor { Default }

    public enum eButtonColor { OrangeWithBackground }

    /// <summary>Keyboard shortcuts of a button, parsed by name; no caller names one yet.</summary>
    public enum eShortcut { None }
}
