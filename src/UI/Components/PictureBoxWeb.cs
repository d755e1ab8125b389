/*
 * Emulates a picture box: the picture path is kept locally and mirrored to the bound user
 * datasource. Datasource changes arrive through ValueChanged and update the path without writing
 * back.
 */
namespace BelreLio.UI.Components
{
    internal class PictureBoxWeb : IPictureBox
    {
        protected PictureBox box;
        protected string picture = "";
        protected DataBind dataBind = null;

        public PictureBoxWeb(PictureBox box)
        {
            this.box = box;
            this.DataBind = Components.DataBind.CreateNew();
        }

        /// <summary>
        /// Accepts whatever the datasource reports, including "", without any check.
        /// </summary>
        private void ValueChanged(string value)
        {
            picture = value;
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
                ((DataBindWeb)dataBind.InternalDataBind).Item = box;
                ((DataBindWeb)dataBind.InternalDataBind).ValueChangedEvent += new DataBindWeb.ValueChanged(ValueChanged);
            }
        }

        public string Picture
        {
            get
            {
                return picture;
            }
            set
            {
                picture = value;
                // The datasource write needs box.Form, so a bound picture box must be on a form
                // before Picture is assigned.
                if (this.DataBind.DataBound)
                {
                    box.Form.UserDataSources[this.DataBind.Alias].Value = value;
                }
            }
        }
    }
}
