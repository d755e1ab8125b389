/*
 * Ties LogicDTO to system-table DTOs: one string identity is mapped to the DTO's DBIdent and also
 * serves as CodeViewOptimized.
 */
using BelreLio.DI;

namespace BelreLio.DI.SystemTables
{
    public abstract class LogicDTOSystemTable<Dto> : LogicDTO<Dto> where Dto : IDTOSystemTable
    {
        private string dbID;

        [Map("DBIdent")]
        public string DbIdentification { get { return dbID; } set { dbID = value; } }

        public override string CodeViewOptimized { get { return dbID; } set { dbID = value; } }

        public LogicDTOSystemTable()
        {
            // Only this constructor sets the identity to an empty string; the others leave it to
            // mapping.
            dbID = "";
        }
        public LogicDTOSystemTable(string id) : base(id) { }

        public LogicDTOSystemTable(Dto dto) : base(dto) { }

        protected override void SetDbID(Dto dto)
        {
            dto.DBIdent = dbID;
        }

        protected override void SetDbID(Dto dto, string id)
        {
            dto.DBIdent = id;
        }
    }

}
