/*
 * Holds a picture path and a data bind in fields until the picture box is created in SAP. It does
 * no checking.
 */
namespace BelreLio.UI.Components
{
    internal class PictureBoxMemory : IPictureBox
    {
        protected string picture = "";
        protected DataBind dataBind = null;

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

        public string Picture
        {
            get
            {
                return picture;
            }
            set
            {
                picture = value;
            }
        }
    }
}
