/*
 * Base for objects mapped to system tables. Saving, loading and record navigation all go through
 * the IDAO returned by the abstract DAO property. DefaultDTOSystemTable fills in the abstract
 * members: Save and Load call the DAO, DBIdent is always empty, and every DAO access builds a new
 * DefaultDAOSystemTable around this object.
 */
using System;
using System.Xml.Serialization;

namespace BelreLio.DI.SystemTables
{
    public abstract class DTOSystemTable : IDTOSystemTable
	{
        /// <summary>
        /// Left out of binary serialization; Refresh clears it before calling Load.
        /// </summary>
        [NonSerialized]
        protected bool loaded = false;

		protected DTOSystemTable()
		{ }

        public abstract String DBIdent { get; set; }

        public abstract void Save();


        public abstract void Load();

        /// <summary>
        /// Create a DAO for this DTO
        /// </summary>
        /// <remarks>Use this when loading/saving</remarks>
        [XmlIgnore()]
        public abstract IDAO DAO { get; }



        #region ICloneable Members

        /// <summary>
        /// Shallow copy: members of reference type are shared with the clone.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion

        #region IDTOSystemTable Members

        public void Refresh()
        {
            this.loaded = false;
            this.Load();
        }

        #region IDTO Members

        /// <summary>
        /// The navigation methods return whatever IDTO the DAO gives back, which need not be this
        /// object.
        /// </summary>
        public IDTO MoveFirst()
        {
            return this.DAO.MoveFirst();
        }

        public IDTO MoveLast()
        {
            return this.DAO.MoveLast();
        }

        public IDTO MovePrevious()
        {
            return this.DAO.MovePrevious();
        }

        public IDTO MoveNext()
        {
            return this.DAO.MoveNext();
        }


        #endregion

        #endregion
    }

    public class DefaultDTOSystemTable : DTOSystemTable
    {
        /// <summary>
        /// Reads as an empty string, and assigned values are discarded.
        /// </summary>
        public override string DBIdent
        {
            get { return ""; }
            set { }
        }

        public override void Save()
        {
            this.DAO.Save();
        }

        public override void Load()
        {
            this.DAO.Load();
        }

        public override IDAO DAO
        {
            get { return new DefaultDAOSystemTable(this); }
        }
    }
}
