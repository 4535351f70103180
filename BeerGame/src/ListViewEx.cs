using DranoNoDocView.Controls;

namespace BeerGame
{
    /// <summary>
    /// The in-place editing list view of the order-distribution editor: 009's EditListView, which
    /// raises SubItemClicked and SubItemEndEditing and places the editor over a cell with
    /// StartEditing, under the name the dialog uses.
    /// </summary>
    public class ListViewEx : EditListView
    {
    }
}
