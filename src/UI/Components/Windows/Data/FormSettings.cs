/*
 * Record of one form type's saved position and size for one user, mapped to the COR_COR_FS table
 * through the DTOUserTable base. FormType, UserId, Left, Top, Width and Height are marked
 * ToPersist with their sizes. Dimension gives the same four geometry fields as a single Rectangle
 * for reading and restoring a form's bounds.
 */
using System;

using BelreLio.DI;
using BelreLio.DI.UserTables;

namespace BelreLio.UI.Components.Windows.Data
{
    /// <summary>
    /// Stored position and size of a form type for a user
    /// </summary>
    [Tablename("COR_COR_FS")]
    internal class FormSettings : DTOUserTable
    {
        protected string formtype;
        protected int userid;
        protected int left;
        protected int top;
        protected int width;
        protected int height;

        [ToPersist, Size(64), Description("Formtype")]
        public string FormType
        {
            set { this.formtype = value; }
            get { return this.formtype; }
        }

        [ToPersist, Size(4), FieldType(FieldTypes.Numeric)]
        public Int32 UserId
        {
            set { this.userid = value; }
            get { return this.userid; }
        }

        [ToPersist, Size(4), FieldType(FieldTypes.Numeric)]
        public Int32 Left
        {
            set { this.left = value; }
            get { return this.left; }
        }
        [ToPersist, Size(4), FieldType(FieldTypes.Numeric)]
        public Int32 Top
        {
            set { this.top = value; }
            get { return this.top; }
        }
        [ToPersist, Size(4), FieldType(FieldTypes.Numeric)]
        public Int32 Width
        {
            set { this.width = value; }
            get { return this.width; }
        }
        [ToPersist, Size(4), FieldType(FieldTypes.Numeric)]
        public Int32 Height
        {
            set { this.height = value; }
            get { return this.height; }
        }

        /// <summary>
        /// Carries no ToPersist mark and has no field of its own; it reads and writes the Left,
        /// Top, Width and Height fields. For example, setting Rectangle(10, 20, 300, 200) stores
        /// 10, 20, 300 and 200, and reading rebuilds that same rectangle.
        /// </summary>
        public System.Drawing.Rectangle Dimension
        {
            set
            {
                this.left = value.Left;
                this.top = value.Top;
                this.width = value.Width;
                this.height = value.Height;
            }
            get
            {
                return new System.Drawing.Rectangle(this.left, this.top, this.width, this.height);
            }
        }
    }
}
