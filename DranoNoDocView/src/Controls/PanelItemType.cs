namespace DranoNoDocView.Controls
{
    /// <summary>
    /// Kind of a panel item. Two generations of names are in use; an alias names the same kind as
    /// the one it is set to.
    /// </summary>
    public enum PanelItemType
    {
        Button,
        CheckBox,
        ColorPicker,
        Combo,
        Container,
        Double,
        GalleryPanel,
        IntegerPanelItem,
        LabelPanelItem,
        TextBoxItem,

        ButtonItem = Button,
        CheckBoxItem = CheckBox,
        ComboBoxPanelItem = Combo,
        ContainerItem = Container,
        DoublePanelItem = Double
    }
}
