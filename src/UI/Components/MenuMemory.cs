/*
 * Provides a menu object that can only hold its parent id. Every other member, including Count and
 * MenuItems, throws OperationNotAllowedException with the unloaded-menu message, so any query,
 * activation, removal or cache call fails at once.
 */
using System.Collections.Generic;
using BelreLio.UI.Exceptions;
using BelreLio.Utils;

namespace BelreLio.UI.Components
{
    class MenuMemory : IMenu
    {
        public string GetAsXml()
        {
            throw new OperationNotAllowedException("Invalid operation on a unloaded menu.");
        }

        public bool Exists(string uniqueId)
        {
            throw new OperationNotAllowedException("Invalid operation on a unloaded menu.");
        }

        public void Remove(string uniqueId)
        {
            throw new OperationNotAllowedException("Invalid operation on a unloaded menu.");
        }

        public void Activate(string uniqueId)
        {
            throw new OperationNotAllowedException("Invalid operation on a unloaded menu.");
        }

        /// <summary>
        /// The private lookups throw as well, so no item can be loaded through this class.
        /// </summary>
        private MenuItem GetSingleMenuItem(string uniqueId)
        {
            throw new OperationNotAllowedException("Invalid operation on a unloaded menu.");
        }

        private Dictionary<string, MenuItem> GetAllMenuItems()
        {
            throw new OperationNotAllowedException("Invalid operation on a unloaded menu.");
        }

        /// <summary>
        /// This does not answer false; it throws like the rest.
        /// </summary>
        public bool IsCacheInitialised()
        {
            throw new OperationNotAllowedException("Invalid operation on a unloaded menu.");
        }

        public void UpdateCache()
        {
            throw new OperationNotAllowedException("Invalid operation on a unloaded menu.");
        }

        /// <summary>
        /// Even reading Count throws, so code that checks the size before looping fails here rather
        /// than seeing zero.
        /// </summary>
        public int Count
        {
            get
            {
                throw new OperationNotAllowedException("Invalid operation on a unloaded menu.");
            }
        }

        public CacheList<string, MenuItem> MenuItems
        {
            get
            {
                throw new OperationNotAllowedException("Invalid operation on a unloaded menu.");
            }
        }

        /// <summary>
        /// This field starts as an empty string until ParentUniqueId is set, and it is the only
        /// state the class keeps.
        /// </summary>
        protected string thisParentUniqueId = "";
        public string ParentUniqueId
        {
            get
            {
                return thisParentUniqueId;
            }
            set
            {
                thisParentUniqueId = value;
            }
        }
    }
}
