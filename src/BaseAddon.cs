/*
 * Marked obsolete; its constructor only calls B1Connector.GetB1Connector and discards any result.
 */
using System;

namespace BelreLio
{
    [Obsolete("BaseAddon is obsolete")]
    public class BaseAddon
    {
        public BaseAddon()
        {
            B1Connector.GetB1Connector();
        }
    }
}
