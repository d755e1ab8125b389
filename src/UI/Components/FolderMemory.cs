/*
 * Keeps folder settings in fields until the folder is created in SAP. Caption, off/on values, pane
 * and data bind can be set freely. Grouping, selecting and reading Selected throw
 * OperationNotAllowedException, because they act on a live folder.
 */
namespace BelreLio.UI.Components
{
    internal class FolderMemory : IFolder
    {
        protected string caption = "";
        protected string valOff = "N";
        protected string valOn = "Y";
        /// <summary>
        /// The pane level this folder will show once it exists. It starts at 0.
        /// </summary>
        protected int pane = 0;
        protected DataBind dataBind = null;

        public void GroupWith(string targetUID)
        {
            throw new Exceptions.OperationNotAllowedException("Can not group a Folder with another when the Folder is not created in SAP.");
        }

        public void Select()
        {
            throw new Exceptions.OperationNotAllowedException("Can not select a Folder when the Folder is not created in SAP.");
        }

        public DataBind DataBind
        {
            get
            {
                return dataBind;
            }
            set
            {
                dataBind = value;
            }
        }

        public int Pane
        {
            get
            {
                return pane;
            }
            set
            {
                pane = value;
            }
        }

        /// <summary>
        /// Whether a folder is selected is only known once it exists in SAP, so reading this always
        /// throws.
        /// </summary>
        public bool Selected
        {
            get { throw new Exceptions.OperationNotAllowedException("Item has the be loaded to SAP before using this property."); }
        }

        public string ValOff
        {
            get
            {
                return valOff;
            }
            set
            {
                valOff = value;
            }
        }

        public string ValOn
        {
            get
            {
                return valOn;
            }
            set
            {
                valOn = value;
            }
        }

        public string Value
        {
            get
            {
                return caption;
            }
            set
            {
                caption = value;
            }
        }
    }
}
