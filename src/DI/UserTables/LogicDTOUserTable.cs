/*
 * Ties LogicDTO to user-table DTOs, using a mapped Code as the identity together with a mapped
 * Deleted flag. Codes are stored left-padded with zeros to eight characters, and CodeViewOptimized
 * shows them without the padding.
 */
using System;

namespace BelreLio.DI.UserTables
{
    public abstract class LogicDTOUserTable<Dto> : LogicDTO<Dto> where Dto : DTOUserTable
    {
        private string code;
        private bool deleted;


        [Map]
        public virtual string Code
        {
            get { return code; }
            // "12" becomes "00000012", and a value of eight or more characters stays as it is;
            // null leaves the stored code unchanged.
            set
            {
                try
                {
                    if (value != null && value != "")
                    {
                        code = value.PadLeft(8, '0');
                    }
                    else if (value == "")
                    {
                        code = "";
                    }
                }
                catch (Exception ex)
                {
                    Messaging.Debug.WriteMessage("Unable to padLeft code with '0' : " + ex.Message,
                                                 Messaging.Debug.DebugLevel.Exception);
                    code = value;
                }
            }
        }


        public override string CodeViewOptimized
        {
            get
            {
                try
                {
                    if (String.IsNullOrEmpty(code)) return "";
                    // Turns "00000012" into "12"; a code that does not parse as an int is logged
                    // and returned exactly as stored.
                    return int.Parse(code).ToString();
                }
                catch (Exception ex)
                {
                    Messaging.Debug.WriteMessage("Unable to parse code: " + ex.Message,
                                                 Messaging.Debug.DebugLevel.Exception);
                    return code;
                }

            }
            set
            {
                try
                {
                    // A null value makes PadLeft throw, and the catch then stores null as the
                    // code.
                    code = value.PadLeft(8, '0');
                }
                catch (Exception ex)
                {
                    Messaging.Debug.WriteMessage("Unable to padLeft code with '0' : " + ex.Message,
                                                 Messaging.Debug.DebugLevel.Exception);
                    code = value;
                }
            }
        }


        [Map]
        public virtual bool Deleted { get { return deleted; } set { deleted = value; } }

        /// <summary>
        /// The id reaches the DTO unpadded; it is padded only when mapping copies it back through
        /// the Code setter.
        /// </summary>
        public LogicDTOUserTable(string id) : base(id) { }

        public LogicDTOUserTable(Dto dto) : base(dto) { }

        public LogicDTOUserTable()
        {
            code = "";
        }

        protected override void SetDbID(Dto dto)
        {
            // Writes the stored code, which is already padded, into the DTO's Code.
            dto.Code = this.code;
        }

        protected override void SetDbID(Dto dto, String id)
        {
            dto.Code = id;
        }
    }
}
