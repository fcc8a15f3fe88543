/*
 * List box subclass that adds no behaviour of its own and serves as a distinct type for the tab
 * menu.
 */
namespace QuabeNor
{
    public class MyTwsTabMenu : MyListBox
    {
        public MyTwsTabMenu()
        {
        }
    }
}
