/*
 * Adapts a live SAPbouiCOM.Folder to IFolder. Grouping, selecting, the selected state, off/on
 * values and caption are forwarded to SAP, and Value maps to the SAP caption. Pane cannot be used
 * on a loaded folder.
 */
using System.Linq;

namespace BelreLio.UI.Components
{
    internal class FolderSAP : IFolder
    {
        protected DataBind dataBind = null;
        private SAPbouiCOM.Folder sapFolder;

        public FolderSAP(SAPbouiCOM.Folder sapFolder)
        {
            this.sapFolder = sapFolder;
        }

        public void GroupWith(string targetUID)
        {
            sapFolder.GroupWith(targetUID);
        }

        public void Select()
        {
            sapFolder.Select();
        }

        /// <summary>
        /// Wrapped from SAP on first read and cached. Unlike the other SAP wrappers, the setter
        /// accepts a value: it replaces the cached wrapper but does not change the binding on the
        /// SAP folder.
        /// </summary>
        public DataBind DataBind
        {
            get
            {
                if (dataBind == null)
                {
                    dataBind = Components.DataBind.GetFromSAPObject(sapFolder.DataBind);
                }
                return dataBind;
            }
            set
            {
                dataBind = value;
            }
        }

        /// <summary>
        /// Both accessors throw, so a pane is set before the folder is loaded and cannot be read
        /// back through this wrapper.
        /// </summary>
        public int Pane
        {
            get
            {
                throw new Exceptions.OperationNotAllowedException("Not allowed when the item is already loaded in SAP.");
            }
            set
            {
                throw new Exceptions.OperationNotAllowedException("Not allowed when the item is already loaded in SAP.");
            }
        }

        public bool Selected
        {
            get
            {
                return sapFolder.Selected;
            }
        }

        public string ValOff
        {
            get
            {
                return sapFolder.ValOff;
            }
            set
            {
                sapFolder.ValOff = value;
            }
        }

        public string ValOn
        {
            get
            {
                return sapFolder.ValOn;
            }
            set
            {
                sapFolder.ValOn = value;
            }
        }

        public string Value
        {
            get
            {
                return sapFolder.Caption;
            }
            set
            {
                sapFolder.Caption = value;
            }
        }
    }
}
