/*
 * Adapts a live SAPbouiCOM.PictureBox to IPictureBox: the picture is forwarded to SAP, and the
 * data bind is wrapped and cached.
 */
namespace BelreLio.UI.Components
{
    internal class PictureBoxSAP : IPictureBox
    {
        protected SAPbouiCOM.PictureBox sapPicture;
        protected DataBind dataBind;

        public PictureBoxSAP(SAPbouiCOM.PictureBox sapPicture)
        {
            this.sapPicture = sapPicture;
        }

        /// <summary>
        /// Wrapped from the SAP data bind on first read and cached afterward. The setter always
        /// throws, because a loaded item keeps its binding.
        /// </summary>
        public DataBind DataBind
        {
            get
            {
                if (dataBind == null)
                {
                    dataBind = Components.DataBind.GetFromSAPObject(sapPicture.DataBind);
                }
                return dataBind;
            }
            set
            {
                throw new Exceptions.OperationNotAllowedException("Can not set data bind if the item is already loaded in SAP.");
            }
        }

        public string Picture
        {
            get
            {
                return sapPicture.Picture;
            }
            set
            {
                sapPicture.Picture = value;
            }
        }
    }
}
