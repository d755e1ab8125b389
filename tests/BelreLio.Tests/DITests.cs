/*
 * Exercises the data layer. DTO classes whose ToPersist attributes describe tables and user fields
 * are turned into tables by their DAOs, which also read, write and browse rows, and logic objects
 * map their properties onto a DTO. DitOrder, DitVisit and DitTask become user tables. DitPartner
 * and DitPartnerFields work on the existing OCRD table: the first with a hand-written DAO running
 * parameterized SQL, the second only adding and removing user fields. Results are checked straight
 * in the OUTB, CUFD and UFD1 metadata tables through the Command, Scalar and FieldOf helpers.
 * Several tests drop their table first, so they start without leftover rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BelreLio.DI;
using BelreLio.DI.SystemTables;
using BelreLio.DI.UserTables;
using BelreLio.Utils;
using Xunit;

namespace BelreLio.Tests
{
    /// <summary>
    /// CreateTable builds the table from these attributes: DIT_ORDERS with the given description
    /// and one user field per ToPersist property.
    /// </summary>
    [Tablename("DIT_ORDERS"), Description("DI test orders")]
    public class DitOrder : DTOUserTable
    {
        [ToPersist, Size(30), Description("Customer"), FieldType(FieldTypes.Alpha)]
        public string Customer { get; set; }

        /// <summary>
        /// No Size is given, and the field is expected to come back from CUFD with edit size 200.
        /// Due is expected to get the same size.
        /// </summary>
        [ToPersist, FieldType(FieldTypes.Float), SubType(SubTypes.Price)]
        public double Amount { get; set; }

        [ToPersist, FieldType(FieldTypes.Date)]
        public DateTime Due { get; set; }

        /// <summary>
        /// DefaultValue becomes the field default O, and each ValidValue becomes a UFD1 row, read
        /// back in order as O=Open;C=Closed.
        /// </summary>
        [ToPersist, Size(1), FieldType(FieldTypes.Alpha), DefaultValue("O"), ValidValue("O", "Open"), ValidValue("C", "Closed")]
        public string Status { get; set; }
    }

    [Tablename("DIT_VISITS")]
    public class DitVisit : DTOUserTable
    {
        [ToPersist, Size(30)]
        public string Customer { get; set; }

        /// <summary>
        /// FieldName stores Duration under the field name Length. Reading it back relies on the
        /// TimeSpanConverter that the browsing test registers.
        /// </summary>
        [ToPersist, Size(20), FieldName("Length")]
        public TimeSpan Duration { get; set; }
    }

    /// <summary>
    /// Rebuilds a TimeSpan from its stored string. An empty string maps to TimeSpan.Zero, where
    /// TimeSpan.Parse would throw.
    /// </summary>
    public class TimeSpanConverter : IDBconverter
    {
        public object GetObjectFromDBString(string s)
        {
            return s == "" ? TimeSpan.Zero : TimeSpan.Parse(s);
        }
    }

    [Tablename("DIT_TASKS")]
    public class DitTask : DTOUserTable
    {
        [ToPersist, Size(30)]
        public string Title { get; set; }
    }

    /// <summary>
    /// Logic object over DitTask: the Map attribute marks Title to be carried between it and the
    /// DTO. The string constructor takes the row code that Load later reads, as DitTaskItem("1")
    /// does in the test.
    /// </summary>
    public class DitTaskItem : LogicDTOUserTable<DitTask>
    {
        public DitTaskItem() { }
        public DitTaskItem(string id) : base(id) { }
        public DitTaskItem(DitTask dto) : base(dto) { }

        [Map]
        public string Title { get; set; }
    }

    /// <summary>
    /// DTO on the existing OCRD table with its own DAO. DBIdent holds the CardCode, CardName is
    /// marked as a system field, and DitRating is the user field CreateTable is asked to add.
    /// </summary>
    [Tablename("OCRD")]
    public class DitPartner : DTOSystemTable
    {
        public override string DBIdent { get; set; }

        [ToPersist, SystemField]
        public string CardName { get; set; }

        [ToPersist, Size(10), Description("Rating")]
        public string DitRating { get; set; }

        /// <summary>
        /// Each access builds a new DitPartnerDAO bound to this instance.
        /// </summary>
        public override IDAO DAO { get { return new DitPartnerDAO(this); } }

        public override void Save() { DAO.Save(); }

        /// <summary>
        /// The loaded flag makes Load a one-time read: later calls keep the values already in
        /// memory and do not see database changes.
        /// </summary>
        public override void Load()
        {
            if (loaded) return;
            DAO.Load();
            loaded = true;
        }
    }

    public class DitPartnerDAO : DAOSystemTable
    {
        private readonly DitPartner partner;

        public DitPartnerDAO(DitPartner partner) : base(partner)
        {
            this.partner = partner;
        }

        /// <summary>
        /// Fills the bound partner from the row whose CardCode equals DBIdent, reading by position:
        /// column 0 is CardName, column 1 is U_DitRating. If no row matches, it throws DAOExeption.
        /// </summary>
        public override void Load()
        {
            using (var r = SQL.ExecuteReader(DITests.Command("SELECT \"CardName\", \"U_DitRating\" FROM \"OCRD\" WHERE \"CardCode\" = ?", partner.DBIdent)))
            {
                if (!r.Read()) throw new DAOExeption("No partner " + partner.DBIdent);
                partner.CardName = r[0].ToString();
                partner.DitRating = r[1].ToString();
            }
        }

        public override void Save()
        {
            // Writes only the rating and never CardName. The values follow the placeholder order:
            // rating first, then the code.
            SQL.ExecuteNonQuery(DITests.Command("UPDATE \"OCRD\" SET \"U_DitRating\" = ? WHERE \"CardCode\" = ?", partner.DitRating, partner.DBIdent));
        }

        /// <summary>
        /// Collects the matching codes in CardCode order, then, after the reader is disposed, loads
        /// each partner with its own query.
        /// </summary>
        public override List<IDTO> GetByWhereClause(string whereString)
        {
            var result = new List<IDTO>();
            using (var r = SQL.ExecuteReader("SELECT \"CardCode\" FROM \"OCRD\" " + whereString + " ORDER BY \"CardCode\""))
            {
                while (r.Read()) result.Add(new DitPartner { DBIdent = r[0].ToString() });
            }
            result.ForEach(p => ((DitPartner)p).Load());
            return result;
        }

        public override IDTO MoveNext()
        {
            // The next partner is the first code greater than this one in CardCode order. Quotes
            // in the code are doubled to fit inside the SQL literal.
            return GetByWhereClause("WHERE \"CardCode\" > '" + partner.DBIdent.Replace("'", "''") + "'").First();
        }
    }

    /// <summary>
    /// Logic object over DitPartner; both mapped properties are carried through the DTO, whose DAO
    /// does the SQL.
    /// </summary>
    public class DitPartnerItem : LogicDTOSystemTable<DitPartner>
    {
        public DitPartnerItem() { }
        public DitPartnerItem(string id) : base(id) { }
        public DitPartnerItem(DitPartner dto) : base(dto) { }

        [Map]
        public string CardName { get; set; }

        [Map]
        public string DitRating { get; set; }
    }

    /// <summary>
    /// A second DTO on OCRD, used only to add and drop user fields. The test looks for DitRegion
    /// and DitVisits in CUFD.
    /// </summary>
    [Tablename("OCRD")]
    public class DitPartnerFields : DefaultDTOSystemTable
    {
        [ToPersist, Size(20), Description("Region")]
        public string DitRegion { get; set; }

        /// <summary>
        /// Numeric with size 11. With no Description, the test expects the alias DitVisits to serve
        /// as its description.
        /// </summary>
        [ToPersist, FieldType(FieldTypes.Numeric), Size(11)]
        public int DitVisits { get; set; }

        [ToPersist, SystemField]
        public string CardName { get; set; }
    }

    public class DITests
    {
        /// <summary>
        /// xUnit builds one instance per test, so this check runs before every test.
        /// </summary>
        public DITests()
        {
            Assert.NotNull(Client.App);
        }

        /// <summary>
        /// Adds one positional ? parameter per value, in the order given, so the values must match
        /// the placeholders from left to right.
        /// </summary>
        internal static System.Data.Common.DbCommand Command(string query, params object[] values)
        {
            var cmd = SQL.CreateCommand(query);
            foreach (object v in values) cmd.Parameters.Add(SQL.CreateParameter("?", v));
            return cmd;
        }

        private static string Scalar(string query, params object[] values)
        {
            return Convert.ToString(SQL.ExecuteScalar(Command(query, values)));
        }

        /// <summary>
        /// Returns one CUFD row as Descr,TypeID,EditType,EditSize,Dflt joined by commas, with a
        /// missing default as empty, so a whole field definition is compared at once. For example,
        /// Status gives Status,0,0,1,O.
        /// </summary>
        private static string FieldOf(string table, string alias)
        {
            return Scalar("SELECT \"Descr\" || ',' || \"TypeID\" || ',' || \"EditType\" || ',' || \"EditSize\" || ',' || IFNULL(\"Dflt\", '') FROM \"CUFD\" WHERE \"TableID\" = ? AND \"AliasID\" = ?", table, alias);
        }

        [Fact]
        public void DtoClassBecomesAUserTable()
        {
            // Removing first lets the test start whether or not an earlier run left the table
            // behind.
            var dao = (DAOUserTable)new DitOrder().DAO;
            dao.RemoveTable();
            Assert.False(dao.TableExists());

            dao.CreateTable();
            Assert.True(dao.TableExists());
            Assert.Equal("DI test orders", Scalar("SELECT \"Descr\" FROM \"OUTB\" WHERE \"TableName\" = ?", "DIT_ORDERS"));
            Assert.Equal("Customer,0,0,30,", FieldOf("@DIT_ORDERS", "Customer"));
            Assert.Equal("Amount,4,6,200,", FieldOf("@DIT_ORDERS", "Amount"));
            Assert.Equal("Due,3,0,200,", FieldOf("@DIT_ORDERS", "Due"));
            Assert.Equal("Status,0,0,1,O", FieldOf("@DIT_ORDERS", "Status"));
            // Besides the declared properties, the table is expected to get a DeletedF field.
            Assert.Equal("Deleted Flag,0,0,1,", FieldOf("@DIT_ORDERS", "DeletedF"));
            Assert.Equal("O=Open;C=Closed", Scalar("SELECT STRING_AGG(\"FldValue\" || '=' || \"Descr\", ';' ORDER BY \"IndexID\") FROM \"UFD1\" WHERE \"TableID\" = ?", "@DIT_ORDERS"));

            // Dropping the table must also clear its OUTB entry and every one of its CUFD fields.
            dao.RemoveTable();
            Assert.False(dao.TableExists());
            Assert.Equal("0", Scalar("SELECT COUNT(*) FROM \"OUTB\" WHERE \"TableName\" = ?", "DIT_ORDERS"));
            Assert.Equal("0", Scalar("SELECT COUNT(*) FROM \"CUFD\" WHERE \"TableID\" = ?", "@DIT_ORDERS"));
        }

        [Fact]
        public void DtoRowsAreAddedUpdatedLoadedAndSoftDeleted()
        {
            var order = new DitOrder { Customer = "Muster AG", Amount = 12.5, Due = new DateTime(2024, 3, 9) };
            // Saving a DTO with no Code inserts a row and assigns a code. Codes are eight digits,
            // zero-padded and consecutive, for example 00000041 then 00000042.
            order.Save();
            var next = new DitOrder { Customer = "Second" };
            next.Save();
            Assert.Equal((int.Parse(order.Code) + 1).ToString("D8"), next.Code);

            var loaded = new DitOrder { Code = order.Code };
            loaded.Load();
            Assert.Equal("Muster AG", loaded.Customer);
            Assert.Equal(12.5, loaded.Amount);
            Assert.Equal(new DateTime(2024, 3, 9), loaded.Due);
            Assert.False(loaded.Deleted);

            // order is loaded before the other instance saves, so the second Load keeps the stale
            // name. Only Refresh rereads the row and sees the new name and the deleted flag.
            order.Load();
            loaded.Customer = "Muster GmbH";
            loaded.Deleted = true;
            loaded.Save();
            order.Load();
            Assert.Equal("Muster AG", order.Customer);
            order.Refresh();
            Assert.Equal("Muster GmbH", order.Customer);
            Assert.True(order.Deleted);
            // The clone keeps the Code, so saving the copy updates the same row instead of adding
            // a new one.
            var copy = (DitOrder)order.Clone();
            copy.Customer = "Kopie AG";
            copy.Save();
            order.Refresh();
            Assert.Equal("Kopie AG", order.Customer);
            // Saving with a code that has no row must fail. Assert.Throws requires exactly
            // System.Exception, not a subclass.
            Assert.Throws<Exception>(() => new DitOrder { Code = "99999999", Customer = "Lost" }.Save());
        }

        [Fact]
        public void UserTableIsQueriedAndBrowsedPastDeletedRows()
        {
            var dao = (DAOUserTable)new DitVisit().DAO;
            dao.RemoveTable();
            // The converter is registered before any row is read back, so Duration can be rebuilt
            // from its stored string.
            DAOUserTable.AddConverter(typeof(TimeSpan), new TimeSpanConverter());
            var a = new DitVisit { Customer = "Alpha", Duration = TimeSpan.FromMinutes(90) };
            // b is saved already deleted, so the search and browsing below leave it out.
            var b = new DitVisit { Customer = "Beta", Deleted = true };
            var c = new DitVisit { Customer = "Gamma", Duration = TimeSpan.FromHours(3) };
            a.Save();
            b.Save();
            c.Save();

            // Where clauses use bracketed column names with the U_ prefix for user fields.
            var found = dao.GetByWhereClause("WHERE [U_Customer] = 'Gamma'").Cast<DitVisit>().Single();
            Assert.Equal(c.Code, found.Code);
            Assert.Equal(TimeSpan.FromHours(3), found.Duration);
            // All three customers end in a, yet only a and c come back, so Search leaves out the
            // deleted Beta row.
            var probe = new DitVisit { Customer = "*a" };
            Assert.Equal(new[] { a.Code, c.Code }, probe.DAO.Search(new[] { "Customer" }).Cast<DitVisit>().Select(v => v.Code).OrderBy(code => code));
            // GetIndicesByWhereClause, by contrast, does return the deleted row b, as plain codes
            // in the requested order.
            Assert.Equal(new[] { b.Code, c.Code }, dao.GetIndicesByWhereClause("WHERE [U_Customer] <> 'Alpha' ORDER BY [Code]"));

            // Browsing skips the deleted row and wraps around: after Gamma comes Alpha, and before
            // Alpha comes Gamma.
            var first = (DitVisit)new DitVisit().MoveFirst();
            Assert.Equal("Alpha", first.Customer);
            Assert.Equal(TimeSpan.FromMinutes(90), first.Duration);
            Assert.Equal("Gamma", ((DitVisit)first.MoveNext()).Customer);
            Assert.Equal("Alpha", ((DitVisit)found.MoveNext()).Customer);
            var last = (DitVisit)new DitVisit().MoveLast();
            Assert.Equal("Gamma", last.Customer);
            Assert.Equal("Alpha", ((DitVisit)last.MovePrevious()).Customer);
            Assert.Equal("Gamma", ((DitVisit)first.MovePrevious()).Customer);
        }

        [Fact]
        public void LogicObjectsSaveLoadAndBrowseThroughTheirDtos()
        {
            ((DAOUserTable)new DitTask().DAO).RemoveTable();
            var first = new DitTaskItem { Title = "Plan" };
            first.Save();
            new DitTaskItem { Title = "Build" }.Save();
            // After RemoveTable the first saved task is expected to show as 1 in
            // CodeViewOptimized, the same code DitTaskItem("1") is given below.
            Assert.Equal("1", first.CodeViewOptimized);
            var task = new DitTaskItem("1");
            task.Load();
            Assert.Equal("Plan", task.Title);
            // A new logic object built from an existing code and saved without Load overwrites
            // that row's Title. task only sees the change after Refresh.
            new DitTaskItem("1") { Title = "Replan" }.Save();
            task.Refresh();
            Assert.Equal("Replan", task.Title);
            Assert.Equal("Build", ((DitTaskItem)task.MoveNext()).Title);

            // Adds the DitRating user field to OCRD, so the U_DitRating column exists before rows
            // are read and written through it.
            new DitPartner().DAO.CreateTable();
            // Deleting first lets the two fixed codes be inserted again on every run.
            SQL.ExecuteNonQuery(Command("DELETE FROM \"OCRD\" WHERE \"CardCode\" IN (?, ?)", "DIT01", "DIT02"));
            SQL.ExecuteNonQuery(Command("INSERT INTO \"OCRD\" (\"CardCode\", \"CardName\") VALUES (?, ?), (?, ?)", "DIT01", "First DI", "DIT02", "Second DI"));
            var partner = new DitPartnerItem("DIT01");
            partner.Load();
            Assert.Equal("First DI", partner.CardName);
            partner.DitRating = "A";
            partner.Save();
            var again = new DitPartnerItem("DIT01");
            again.Load();
            Assert.Equal("A", again.DitRating);
            // MoveNext reaches DitPartnerDAO.MoveNext, which picks the next CardCode after DIT01.
            Assert.Equal("Second DI", ((DitPartnerItem)again.MoveNext()).CardName);
        }

        [Fact]
        public void SystemTableGetsAndLosesItsUserFields()
        {
            var dao = new DitPartnerFields().DAO;
            // Leftover fields are removed only if present, so the test works whether or not an
            // earlier run cleaned up.
            if (dao.TableExists()) dao.RemoveTable();
            Assert.False(dao.TableExists());

            dao.CreateTable();
            Assert.True(dao.TableExists());
            Assert.Equal("Region,0,0,20,", FieldOf("OCRD", "DitRegion"));
            Assert.Equal("DitVisits,2,0,11,", FieldOf("OCRD", "DitVisits"));
            string fields = Scalar("SELECT COUNT(*) FROM \"CUFD\" WHERE \"TableID\" = ?", "OCRD");
            // Removing a field that does not exist must leave the CUFD count unchanged and go on
            // without an error.
            TableAccessor.removeField("DitNothing", "OCRD", true);
            Assert.Equal(fields, Scalar("SELECT COUNT(*) FROM \"CUFD\" WHERE \"TableID\" = ?", "OCRD"));

            // For a system-table DTO, RemoveTable removes its user fields, checked by counting the
            // two aliases.
            dao.RemoveTable();
            Assert.False(dao.TableExists());
            Assert.Equal("0", Scalar("SELECT COUNT(*) FROM \"CUFD\" WHERE \"TableID\" = ? AND \"AliasID\" IN (?, ?)", "OCRD", "DitRegion", "DitVisits"));
        }
    }
}
