/*
 * Abstract base for table records that hand persistence and navigation to a DAO. The constructor
 * builds a DAOUserTable passing the record itself, and Save, Load and the Move methods forward to
 * whatever IDAO the DAO property holds. Load runs once until Refresh clears the loaded flag, and
 * Deleted is stored as a "Y"/"N" string.
 */
using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Reflection;

namespace BelreLio.DI.UserTables
{
	public abstract class DTOUserTable : IDTOUserTable, System.ICloneable
	{
		[NonSerialized]
		bool loaded;
		[NonSerialized]
		IDAO userTable;
		string code;
		string deleted;

		public DTOUserTable() {
			userTable = new DAOUserTable(this);
		}

		public string Code {
			get {
				return code;
			}
			set {
				code = value;
			}
		}

		[ToPersist, Size(1), Description("Deleted Flag"), FieldType(FieldTypes.Alpha)]
		protected string DeletedF {
			get {
				// Null or empty is written back as "N", so the flag is never empty after a read.
				if ( deleted == null || deleted=="") deleted = "N";
				return deleted;
			}
			set {
				deleted = value;
			}
		}

		public virtual bool Deleted {
			get {
				if ( DeletedF == "Y")
					return true;
				return false;
			}
			set {
				if ( value ){
					deleted = "Y";
					return;
				}
				deleted = "N";
			}
		}

		[XmlIgnore]
		public IDAO DAO {
			get {
				return userTable;
			}
			set {
				userTable = value;
			}
		}

		public virtual void Save() {
			userTable.Save();
		}

		public void Load() {
			// Later calls return here without touching the DAO; only Refresh resets the flag.
			if ( loaded )
				return;
			userTable.Load();
			loaded=true;
		}

		public void Refresh()
		{
			loaded = false;
			Load();
		}

		public object Clone()
		{
			// Shallow copy: the clone gets its own DAO bound to itself and copies its loaded flag.
			DTOUserTable clone = (DTOUserTable)this.MemberwiseClone();
			clone.userTable = new DAOUserTable(clone);
			return clone;
		}
	
		public override string ToString() {
			Type dtoType = this.GetType();
			string retStr = "Dto is From Type: " + dtoType.Name + " its Field and Values are";
			foreach(PropertyInfo pi in dtoType.GetProperties(BindingFlags.Instance|BindingFlags.Public|BindingFlags.NonPublic)) {
				if(Attribute.GetCustomAttributes(pi, typeof(ToPersist), true).Length > 0) {
					// The cast requires DAO to still be a DAOUserTable; another IDAO assigned
					// through the setter makes it throw InvalidCastException.
					retStr = retStr + " " + ((DAOUserTable)DAO).GetFieldnameFromProperty(pi) + ":" + pi.GetValue(this, null);
				}
			}
			return retStr;
		}		
		public IDTO MoveFirst()
		{
			return userTable.MoveFirst();
		}

		public IDTO MoveLast()
		{
			return userTable.MoveLast();
		}

		public IDTO MovePrevious()
		{
			return userTable.MovePrevious();
		}

		public IDTO MoveNext()
		{
			return userTable.MoveNext();
		}	
	}
}
