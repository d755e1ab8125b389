/*
 * Menu click event arguments; the class adds nothing beyond its MenuEvent base.
 */
using BelreLio.UI.EventHandling.ItemEvents;

namespace BelreLio.UI.EventHandling.MenuEvents
{
    public class MenuClick : MenuEvent
    {
        internal MenuClick(MenuEventParameter pVal)
            : base(pVal)
        {
        }
    }
}
