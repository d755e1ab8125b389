/*
 * Emulates a folder by switching the form's pane level: selecting the folder sets the form's
 * PaneLevel to this folder's Pane and writes ValOn into the bound user datasource. A datasource
 * change equal to ValOn does the same switch through ValueChanged. Selected compares the form's
 * pane level with Pane.
 */
namespace BelreLio.UI.Components
{
    internal class FolderWeb : IFolder
    {
        protected string caption = "";
        protected string valOff = "N";
        protected string valOn = "Y";
        protected int pane = 0;
        protected DataBind dataBind = null;
        protected Folder folder;

        public FolderWeb(Folder folder)
        {
            this.folder = folder;
            this.DataBind = Components.DataBind.CreateNew();
        }

        /// <summary>
        /// Only a value equal to ValOn switches the pane. Any other value, including ValOff, leaves
        /// the form's pane level unchanged.
        /// </summary>
        private void ValueChanged(string value)
        {
            if (value == ValOn)
            {
                folder.Form.PaneLevel = this.Pane;
            }
        }

        public void GroupWith(string targetUID)
        {

        }

        /// <summary>
        /// The pane switch comes first and works without a bind. The datasource write follows only
        /// when the bind is data bound.
        /// </summary>
        public void Select()
        {
            folder.Form.PaneLevel = this.Pane;
            if (this.DataBind.DataBound)
            {
                folder.Form.UserDataSources[this.DataBind.Alias].Value = ValOn;
            }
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
                ((DataBindWeb)dataBind.InternalDataBind).Item = folder;
                ((DataBindWeb)dataBind.InternalDataBind).ValueChangedEvent += new DataBindWeb.ValueChanged(ValueChanged);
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
        /// Compares pane numbers, so every folder that shares this Pane reads as selected at the
        /// same time.
        /// </summary>
        public bool Selected
        {
            get
            {
                return (folder.Form.PaneLevel == this.Pane);
            }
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
