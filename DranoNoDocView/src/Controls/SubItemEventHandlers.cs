/*
 * Declares two event-handler delegate types, one for sub-item end-edit events and one for other
 * sub-item events.
 */
namespace DranoNoDocView.Controls
{
  public delegate void SubItemEndEditingEventHandler(object sender, SubItemEndEditingEventArgs e);
  public delegate void SubItemEventHandler(object sender, SubItemEventArgs e);
}
