using System;

using BelreLio.DI;
using BelreLio.DI.UserTables;

namespace BelreLio.DBConnection.SwissAddOnDB
{
    /// <summary>
    /// General settings of the add-ons in the company: the direct database connection strings and
    /// the memory limit. SqlConnector and HanaConnector use the first record.
    /// </summary>
    [Tablename("COR_COR_GENCONF"), Description("General settings")]
    internal class GeneralConf : DTOUserTable
    {
        protected SqlConnStringBuilder connectionString = new SqlConnStringBuilder();
        protected HanaConnStringBuilder hanaConnectionString = new HanaConnStringBuilder();
        protected string memoryOptimization;
        protected int memorySize;
        protected int memoryRefresh;

        /// <summary>
        /// Not marked ToPersist; it is stored as its connection string in SqlConString.
        /// </summary>
        public SqlConnStringBuilder ConnectionString
        {
            set { this.connectionString = value; }
            get { return this.connectionString; }
        }

        /// <summary>
        /// Not marked ToPersist; it is stored as its connection string in HanaConString.
        /// </summary>
        public HanaConnStringBuilder HanaConnectionString
        {
            set { this.hanaConnectionString = value; }
            get { return this.hanaConnectionString; }
        }

        [ToPersist, Size(254), Description("Sql connection string"), FieldType(FieldTypes.Alpha)]
        protected string SqlConString
        {
            set { this.connectionString = new SqlConnStringBuilder(value); }
            get { return this.connectionString.ConnectionString; }
        }

        [ToPersist, Size(254), Description("Hana connection string"), FieldType(FieldTypes.Alpha)]
        protected string HanaConString
        {
            set { this.hanaConnectionString = new HanaConnStringBuilder(value); }
            get { return this.hanaConnectionString.ConnectionString; }
        }

        /// <summary>
        /// "Y" or "N", as DeletedF; empty reads as "N".
        /// </summary>
        [ToPersist, Size(1), Description("Memory optimization"), FieldType(FieldTypes.Alpha)]
        protected string MemoryOptimization
        {
            set { this.memoryOptimization = value; }
            get
            {
                if (memoryOptimization == null || memoryOptimization == "") memoryOptimization = "N";
                return this.memoryOptimization;
            }
        }

        /// <summary>
        /// Only exactly "Y" in MemoryOptimization turns the memory limit on.
        /// </summary>
        public bool EnableMemoryOptimization
        {
            set { this.memoryOptimization = value ? "Y" : "N"; }
            get { return MemoryOptimization == "Y"; }
        }

        /// <summary>
        /// Largest working set in MB.
        /// </summary>
        [ToPersist, Size(11), Description("Memory size (MB)"), FieldType(FieldTypes.Numeric)]
        public Int32 MemorySize
        {
            set { this.memorySize = value; }
            get { return this.memorySize; }
        }

        /// <summary>
        /// Seconds between two settings of the working set limit.
        /// </summary>
        [ToPersist, Size(11), Description("Memory refresh (s)"), FieldType(FieldTypes.Numeric)]
        public Int32 MemoryRefresh
        {
            set { this.memoryRefresh = value; }
            get { return this.memoryRefresh; }
        }
    }
}
