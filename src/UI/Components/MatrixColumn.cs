/*
 * Wraps one column of an SAP Business One UI matrix and works in two states. While no COM column
 * is attached, every property reads and writes a private field. Once sapMatrixColumn is set, most
 * properties read and write the live column instead. CreateNew builds an unattached column for a
 * definition. GetFromUID and GetFromSAPObject wrap an existing column. ToXml serialises through
 * the same properties, so its output follows whichever state is active. The handler methods fill
 * event containers with form, matrix and column ids and register them in the shared ItemBase
 * registries.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Xml;
using SAPbouiCOM;
using BelreLio.UI.EventHandling.ItemEvents;
using BelreLio.UI.ItemBase;
using BelreLio.Utils;
using BelreLio.UI.Exceptions;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// A column that is either a buffered definition or a live wrapper; Value maps to the column's
    /// title caption, not to a cell.
    /// </summary>
    public class MatrixColumn : Component, IValue, IUnique
    {
        #region enums
        /// <summary>
        /// Each member equals the matching SAP BoFormItemTypes value, so the Type getter can cast
        /// the COM int straight back and ToXml can write the raw number.
        /// </summary>
        public enum MatrixItemType
        {
            TextEdit = (int)SAPbouiCOM.BoFormItemTypes.it_EDIT,
            ComboBox = (int)SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX,
            LinkedButton = (int)SAPbouiCOM.BoFormItemTypes.it_LINKED_BUTTON,
            Picture = (int)SAPbouiCOM.BoFormItemTypes.it_PICTURE,             
            ExtendedTextEdit = (int)SAPbouiCOM.BoFormItemTypes.it_EXTEDIT, 
            CheckBox = (int)SAPbouiCOM.BoFormItemTypes.it_CHECK_BOX,        
            ActiveX = (int)SAPbouiCOM.BoFormItemTypes.it_ACTIVE_X,              
            Grid = (int)SAPbouiCOM.BoFormItemTypes.it_GRID,
        }

        /// <summary>
        /// Values are separate bits, so styles combine with |: Bold | Italic is 3, and FontStyle
        /// casts that int straight to the COM TextStyle.
        /// </summary>
        public enum FontStyles
        {
            Plain = 0,
            Bold = 1,
            Italic = 2,
            Underline = 4,
            StrikeOut = 8,
            Shadow = 16,
            Condense = 32,
            Extend = 64
        }

        /// <summary>
        /// Passed as an int mask to the SAP Click calls; the values are distinct bits, so Shift |
        /// Ctrl gives 512 + 4096 = 4608.
        /// </summary>
        public enum Modifier
        {
            None = 0,
            Shift = 512,
            Alt = 2048,
            Ctrl = 4096
        }

        /// <summary>
        /// Mirrors BoCellClickType one to one, so ClickOnTitle and MatrixCell.Click cast it without
        /// a lookup.
        /// </summary>
        public enum ClickTypes
        {
            Regular = (int)SAPbouiCOM.BoCellClickType.ct_Regular,
            Double = (int)SAPbouiCOM.BoCellClickType.ct_Double,
            Linked = (int)SAPbouiCOM.BoCellClickType.ct_Linked,
            Collapsed = (int)SAPbouiCOM.BoCellClickType.ct_Collapsed
        }
        #endregion

        #region members

        /// <summary>
        /// Id of the matrix item that owns this column, used as ItemUID when handlers are
        /// registered; empty for objects from CreateNew.
        /// </summary>
        protected string matrixUniqueId = "";

        /// <summary>
        /// True for wrappers of an existing column, which stops the SAPObject setter from pushing
        /// buffered defaults over the column's real settings.
        /// </summary>
        protected bool createdFromUid;

        /// <summary>
        /// The fields from here to validValues hold settings only while sapMatrixColumn is null;
        /// once a column is attached, the properties bypass them.
        /// </summary>
        protected bool affectsFormMode = true;
        protected Color backcolor = Color.Empty;
        protected string chooseFromListAlias = "";
        protected string chooseFromListUID = "";
        protected DataBind dataBind = DataBind.CreateNew();
        protected string description = "";
        protected bool displayDesc;
        protected bool editable = true;
        protected Form form;
        /// <summary>
        /// -1 is the unset default, but the SAPObject setter still writes it to the column when it
        /// attaches an object that was not built from a UID.
        /// </summary>
        protected int fontSize = -1;
        protected Color foreColor = Color.Empty;
        protected bool rightJustified;
        protected FontStyles fontStyle;
        /// <summary>
        /// Defaults for the off and on values, written out as val_off and val_on by ToXml while
        /// unattached.
        /// </summary>
        protected string valOff = "N";
        protected string valOn = "Y";
        protected MatrixItemType type = MatrixItemType.TextEdit;
        protected string uniqueId = "";
        protected bool visible = true;
        protected int width = 20;
        protected string titleCaption = "";
        /// <summary>
        /// Null means the column is not loaded; every dual-mode property branches on this
        /// reference.
        /// </summary>
        protected SAPbouiCOM.Column sapMatrixColumn;
        /// <summary>
        /// Left null by default, so ToXml writes no valid values for an unattached column until one
        /// is assigned.
        /// </summary>
        protected ValidValues validValues;


        #endregion

        #region constructors

        /// <summary>
        /// Only reachable through the factories. form is null for CreateNew objects, and the
        /// handler methods and RemoveAllHandlers read form, so they need a column obtained from a
        /// matrix.
        /// </summary>
        protected MatrixColumn(bool createdFromUid, SAPbouiCOM.Column sapMatrixColumn, string matrixUniqueId, Form form)
        {
            this.createdFromUid = createdFromUid;
            this.sapMatrixColumn = sapMatrixColumn;
            this.form = form;
            this.matrixUniqueId = matrixUniqueId;
        }

        #endregion

        #region object factory

        /// <summary>
        /// Returns an unattached column with every field at its default and an empty UniqueID.
        /// </summary>
        public static MatrixColumn CreateNew()
        {
            return new MatrixColumn(false, null, "", null);
        }

        /// <summary>
        /// The initializer runs the UniqueID setter while sapMatrixColumn is still null, so the id
        /// lands in the field instead of hitting the throw for loaded columns.
        /// </summary>
        public static MatrixColumn CreateNew(string uniqueId)
        {
            return new MatrixColumn(false, null, "", null)
                       {
                           UniqueID = uniqueId
                       };
        }

        /// <summary>
        /// Casts the matrix's COM item to an SAP Matrix and looks the column up by its unique id. A
        /// null result raises CouldNotCreateObjectException. A found column is wrapped with
        /// createdFromUid set, so all reads go to the live column.
        /// </summary>
        public static MatrixColumn GetFromUID(Matrix matrix, string colUniqueId)
        {
            SAPbouiCOM.Column column = ((SAPbouiCOM.IMatrix)((SAPbouiCOM.Matrix)matrix.SAPObject.Specific)).Columns.Item(colUniqueId);
			if(column == null)
			{
				throw new CouldNotCreateObjectException("Matrix column with unique id " + colUniqueId + " not found");
			}
            return new MatrixColumn(true, column, matrix.UniqueID, matrix.Form);
        }

        /// <summary>
        /// Same as GetFromUID for callers that already hold the COM column, so no lookup or null
        /// check is done.
        /// </summary>
        internal static MatrixColumn GetFromSAPObject(SAPbouiCOM.Column sapMatrixColumn, string matrixUniqueId, Form form)
        {
            return new MatrixColumn(true, sapMatrixColumn, matrixUniqueId, form);
        }

        /// <summary>
        /// Simulates a click on the column header through its TitleObject. It needs an attached
        /// column and throws OperationNotAllowedException otherwise.
        /// </summary>
        public void ClickOnTitle(ClickTypes clickType, Modifier modifierMask)
        {
            if (sapMatrixColumn == null)
            {
                throw new OperationNotAllowedException("Invalid operation on a unloaded matrix.");
            }
            sapMatrixColumn.TitleObject.Click((SAPbouiCOM.BoCellClickType)clickType, (int)modifierMask);
        }

        /// <summary>
        /// Same as the full overload, with the modifier fixed to None (0).
        /// </summary>
        public void ClickOnTitle(ClickTypes clickType)
        {
            if(sapMatrixColumn == null)
            {
                throw new OperationNotAllowedException("Invalid operation on a unloaded matrix.");
            }
			sapMatrixColumn.TitleObject.Click((SAPbouiCOM.BoCellClickType)clickType, (int)Modifier.None);
        }

        /// <summary>
        /// Regular click with no modifier; the same unloaded check applies.
        /// </summary>
        public void ClickOnTitle()
        {
            if(sapMatrixColumn == null)
            {
                throw new OperationNotAllowedException("Invalid operation on a unloaded matrix.");
            }
            sapMatrixColumn.TitleObject.Click(SAPbouiCOM.BoCellClickType.ct_Regular, (int)Modifier.None);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Attaches the COM column. For objects not built from a UID, five buffered values are
        /// replayed by assigning through the public properties. Because sapMatrixColumn is already
        /// set, each setter takes the live branch and writes to the column. Only these five are
        /// replayed by this setter.
        /// </summary>
        internal SAPbouiCOM.Column SAPObject
        {
            set
            {
                sapMatrixColumn = value;
                // Must come after the assignment above; otherwise each property setter would write
                // back into its own field and nothing would reach the column.
                if (!createdFromUid)
                {
                    ChooseFromListAlias = chooseFromListAlias;
                    ChooseFromListUID = chooseFromListUID;
                    ForegroundColor = foreColor;
                    FontSize = fontSize;
                    FontStyle = fontStyle;
                }
            }
            get { return sapMatrixColumn; }
        }

        /// <summary>
        /// Shows the pattern most properties below follow: return or store the field when unloaded,
        /// otherwise forward to the same-named COM property.
        /// </summary>
        public bool AffectsFormMode
        {
            get
            {
                if (sapMatrixColumn == null)
                {
                    return affectsFormMode;
                }
                return sapMatrixColumn.AffectsFormMode;
            }
            set
            {
                if (sapMatrixColumn == null)
                {
                    affectsFormMode = value;
                }else
                {
                    sapMatrixColumn.AffectsFormMode = value;
                }
            }
        }
        /// <summary>
        /// Converts between System.Drawing.Color and SAP's integer RGB with SAPColorConverter in
        /// both directions; while unloaded it keeps the raw Color, Color.Empty by default.
        /// </summary>
        public Color BackgroundColor
        {
            get
            {
                if (sapMatrixColumn == null)
                {
                    return backcolor;
                }
                return SAPColorConverter.FromSAPIntRGB(sapMatrixColumn.BackColor);
            }
            set
            {
                if (sapMatrixColumn == null)
                {
                    backcolor = value;
                }
                else
                {
                    sapMatrixColumn.BackColor = SAPColorConverter.ToSAPIntRGB(value);
                }
            }
        }
        /// <summary>
        /// Has no buffered form. It throws while unloaded and otherwise builds a new MatrixCells
        /// wrapper on each access.
        /// </summary>
        public MatrixCells Cells
        {
            get
            {
                if (sapMatrixColumn == null)
                {
                    throw new OperationNotAllowedException("Cells is not allowed on an unloaded matrix column.");
                }
                return new MatrixCells(sapMatrixColumn);
            }
        }
        public string ChooseFromListAlias
        {
            get
            {
                if (sapMatrixColumn == null)
                {
                    return chooseFromListAlias;
                }
                return sapMatrixColumn.ChooseFromListAlias;
            }
            set
            {
                if (sapMatrixColumn == null)
                {
                    chooseFromListAlias = value;
                }
                else
                {
                    sapMatrixColumn.ChooseFromListAlias = value;
                }
            }
        }
        public string ChooseFromListUID
        {
            get
            {
                if (sapMatrixColumn == null)
                {
                    return chooseFromListUID;
                }
                return sapMatrixColumn.ChooseFromListUID;
            }
            set
            {
                if (sapMatrixColumn == null)
                {
                    chooseFromListUID = value;
                }
                else
                {
                    sapMatrixColumn.ChooseFromListUID = value;
                }
            }
        }
        /// <summary>
        /// Once loaded, reads wrap the column's COM DataBind in a new object on each call, and
        /// assignment throws, so the binding can only be chosen before the column is attached. The
        /// default from DataBind.CreateNew keeps ToXml's null check true unless null is assigned.
        /// </summary>
        public DataBind DataBind
        {
            get
            {
                if (sapMatrixColumn == null)
                {
                    return dataBind;
                }
                return BelreLio.UI.Components.DataBind.GetFromSAPObject(sapMatrixColumn.DataBind);

            }
            set
            {
                if (sapMatrixColumn == null)
                {
                    dataBind = value;
                }
                else
                {
                    throw new OperationNotAllowedException("DataBind is not allowed on an loaded matrix column.");                    
                }
            }
        }
        public string Description
        {
            get
            {
                if (sapMatrixColumn == null)
                {
                    return description;
                }
                return sapMatrixColumn.Description;
            }
            set
            {
                if (sapMatrixColumn == null)
                {
                    description = value;
                }
                else
                {
                    sapMatrixColumn.Description = value;
                }
            }
        }
        public bool DisplayDesc
        {
            get
            {
                if (sapMatrixColumn == null)
                {
                    return displayDesc;
                }
                return sapMatrixColumn.DisplayDesc;
            }
            set
            {
                if (sapMatrixColumn == null)
                {
                    displayDesc = value;
                }
                else
                {
                    sapMatrixColumn.DisplayDesc = value;
                }
            }
        }
        public bool Editable
        {
            get
            {
                if (sapMatrixColumn == null)
                {
                    return editable;
                }
                return sapMatrixColumn.Editable;
            }
            set
            {
                if (sapMatrixColumn == null)
                {
                    editable = value;
                }
                else
                {
                    sapMatrixColumn.Editable = value;
                }
            }
        }
        /// <summary>
        /// Unlike the other members it has no unloaded branch, so it needs an attached column. It
        /// casts the column's ExtendedObject to a LinkedButton.
        /// </summary>
        public SAPbouiCOM.LinkedButton LinkButton
        {
            get
            {
                return (SAPbouiCOM.LinkedButton)sapMatrixColumn.ExtendedObject;
            }
        }
        /// <summary>
        /// The COM FontSize is read and written as is; -1 only means unset while the column is
        /// unattached.
        /// </summary>
        public int FontSize
        {
            get
            {
                if (sapMatrixColumn == null)
                {
                    return fontSize;
                }
                return sapMatrixColumn.FontSize;
            }
            set
            {
                if (sapMatrixColumn == null)
                {
                    fontSize = value;
                }
                else
                {
                    sapMatrixColumn.FontSize = value;
                }
            }
        }
        public Color ForegroundColor
        {
            get
            {
                if (sapMatrixColumn == null)
                {
                    return foreColor;
                }
                return SAPColorConverter.FromSAPIntRGB(sapMatrixColumn.ForeColor);
            }
            set
            {
                if (sapMatrixColumn == null)
                {
                    foreColor = value;
                }
                else
                {
                    sapMatrixColumn.ForeColor = SAPColorConverter.ToSAPIntRGB(value);
                }
            }
        }
        public bool RightJustified
        {
            get
            {
                if (sapMatrixColumn == null)
                {
                    return rightJustified;
                }
                return sapMatrixColumn.RightJustified;
            }
            set
            {
                if (sapMatrixColumn == null)
                {
                    rightJustified = value;
                }
                else
                {
                    sapMatrixColumn.RightJustified = value;
                }
            }
        }
        /// <summary>
        /// Maps to the COM TextStyle through a plain int cast, so combined flags pass through; Bold
        /// | Underline is stored as 5.
        /// </summary>
        public FontStyles FontStyle
        {
            get
            {
                if (sapMatrixColumn == null)
                {
                    return fontStyle;
                }
                return (FontStyles)sapMatrixColumn.TextStyle;
            }
            set
            {
                if (sapMatrixColumn == null)
                {
                    fontStyle = value;
                }
                else
                {
                    sapMatrixColumn.TextStyle = (int)value;
                }
            }
        }
        /// <summary>
        /// Can only be set before the column is attached and throws afterwards. A loaded column
        /// reports its COM Type cast to MatrixItemType.
        /// </summary>
        public MatrixItemType Type
        {
            get
            {
                if (sapMatrixColumn == null)
                {
                    return type;
                }
                return (MatrixItemType)sapMatrixColumn.Type;
            }
            set
            {
                if (sapMatrixColumn == null)
                {
                    type = value;
                }
                else
                {
                    throw new OperationNotAllowedException("Type is not allowed on an loaded matrix column."); 
                }
            }
        }
        /// <summary>
        /// Settable only before attaching. The value read here becomes ColUID in every handler
        /// container and the key for RemoveAllHandlers.
        /// </summary>
        public string UniqueID
        {
            get
            {
                if (sapMatrixColumn == null)
                {
                    return uniqueId;
                }
                return sapMatrixColumn.UniqueID;
            }
            set
            {
                if (sapMatrixColumn == null)
                {
                    uniqueId = value;
                }
                else
                {
                    throw new OperationNotAllowedException("UniqueID is not allowed on an loaded matrix column.");  
                }
            }
        }
        public bool Visible
        {
            get
            {
                if (sapMatrixColumn == null)
                {
                    return visible;
                }
                return sapMatrixColumn.Visible;
            }
            set
            {
                if (sapMatrixColumn == null)
                {
                    visible = value;
                }
                else
                {
                    sapMatrixColumn.Visible = value;
                }
            }
        }
        public int Width
        {
            get
            {
                if (sapMatrixColumn == null)
                {
                    return width;
                }
                return sapMatrixColumn.Width;
            }
            set
            {
                if (sapMatrixColumn == null)
                {
                    width = value;
                }
                else
                {
                    sapMatrixColumn.Width = value;
                }
            }
        }
        /// <summary>
        /// Reads and writes the header caption through TitleObject; ToXml writes it as the title
        /// attribute.
        /// </summary>
        public string Value
        {
            get
            {
                if (sapMatrixColumn == null)
                {
                    return titleCaption;
                }
                return sapMatrixColumn.TitleObject.Caption;
            }
            set
            {
                if (sapMatrixColumn == null)
                {
                    titleCaption = value;
                }
                else
                {
                    sapMatrixColumn.TitleObject.Caption = value;
                }
            }
        }
        /// <summary>
        /// A loaded column returns a new wrapper around its COM ValidValues on each read and
        /// rejects assignment with OperationNotAllowedException.
        /// </summary>
        public ValidValues ValidValues
        {
            get
            {
                if (sapMatrixColumn == null)
                {
                    return validValues;
                }
                return BelreLio.UI.Components.ValidValues.GetFromSAPObject(sapMatrixColumn.ValidValues);
            }
            set
            {
                if (sapMatrixColumn == null)
                {
                    validValues = value;
                }
                else
                {
                    throw new OperationNotAllowedException("ValidValues is not allowed on an loaded matrix column."); 
                }
            }
        }
        /// <summary>
        /// Forwards to the COM ValOff; the unattached default is "N".
        /// </summary>
        public string ValueOff
        {
            get
            {
                if (sapMatrixColumn == null)
                {
                    return valOff;
                }
                return sapMatrixColumn.ValOff;
            }
            set
            {
                if (sapMatrixColumn == null)
                {
                    valOff = value;
                }
                else
                {
                    sapMatrixColumn.ValOff = value;
                }
            }
        }
        /// <summary>
        /// Forwards to the COM ValOn; the unattached default is "Y".
        /// </summary>
        public string ValueOn
        {
            get
            {
                if (sapMatrixColumn == null)
                {
                    return valOn;
                }
                return sapMatrixColumn.ValOn;
            }
            set
            {
                if (sapMatrixColumn == null)
                {
                    valOn = value;
                }
                else
                {
                    sapMatrixColumn.ValOn = value;
                }
            }
        }
        #endregion

        #region Event handling

        #region general

        /// <summary>
        /// Stamps the routing keys onto a prepared container: this column's UniqueID, the owning
        /// matrix id, and the form's type and unique id. It then registers the container in the
        /// singleton ItemBase item-event registry. Every typed AddHandler_ method goes through
        /// here.
        /// </summary>
        internal void AddHandler(ItemContainer container)
        {
            container.ColUID = this.UniqueID;
            container.ItemUID = matrixUniqueId;
            container.FormType = form.Type;
            container.FormUID = form.UniqueID;
            ItemBase.ItemBase.Instance.ItemEvents.Register(container);
        }

        #endregion

        #region Click

        /// <summary>
        /// The bool given to the container is true for the before-event handler; this overload
        /// registers only that one, limited to the given form mode.
        /// </summary>
        public void AddHandler_Click(ModeComponent.FormModes formMode, ClickEventHandler beforeEvent)
        {
            AddHandler(new ClickContainer(formMode, true, beforeEvent));
        }

        /// <summary>
        /// Registers two separate containers, the before handler (true) first and then the after
        /// handler (false), both with the same form mode.
        /// </summary>
        public void AddHandler_Click(ModeComponent.FormModes formMode, ClickEventHandler beforeEvent, ClickEventHandler afterEvent)
        {
            AddHandler(new ClickContainer(formMode, true, beforeEvent));
            AddHandler(new ClickContainer(formMode, false, afterEvent));
        }

        #endregion

        #region DoubleClick

        /// <summary>
        /// Same before/after pattern as Click, for double clicks on this column.
        /// </summary>
        public void AddHandler_DoubleClick(ModeComponent.FormModes formMode, DoubleClickEventHandler beforeEvent)
        {
            AddHandler(new DoubleClickContainer(formMode, true, beforeEvent));
        }

        public void AddHandler_DoubleClick(ModeComponent.FormModes formMode, DoubleClickEventHandler beforeEvent, DoubleClickEventHandler afterEvent)
        {
            AddHandler(new DoubleClickContainer(formMode, true, beforeEvent));
            AddHandler(new DoubleClickContainer(formMode, false, afterEvent));
        }

        #endregion

        #region ItemPressed

        /// <summary>
        /// Same pattern for the item-pressed event; only the before handler is registered here.
        /// </summary>
        public void AddHandler_ItemPressed(ModeComponent.FormModes formMode, ItemPressedEventHandler beforeEvent)
        {
            AddHandler(new ItemPressedContainer(formMode, true, beforeEvent));
        }

        public void AddHandler_ItemPressed(ModeComponent.FormModes formMode, ItemPressedEventHandler beforeEvent, ItemPressedEventHandler afterEvent)
        {
            AddHandler(new ItemPressedContainer(formMode, true, beforeEvent));
            AddHandler(new ItemPressedContainer(formMode, false, afterEvent));
        }

        #endregion

        #region LinkPressed

        /// <summary>
        /// Same pattern for link presses on this column.
        /// </summary>
        public void AddHandler_LinkPressed(ModeComponent.FormModes formMode, LinkPressedEventHandler beforeEvent)
        {
            AddHandler(new LinkPressedContainer(formMode, true, beforeEvent));
        }

        public void AddHandler_LinkPressed(ModeComponent.FormModes formMode, LinkPressedEventHandler beforeEvent, LinkPressedEventHandler afterEvent)
        {
            AddHandler(new LinkPressedContainer(formMode, true, beforeEvent));
            AddHandler(new LinkPressedContainer(formMode, false, afterEvent));
        }

        #endregion

        #region Validate

        /// <summary>
        /// Same pattern for validation; the before container is flagged true and registered on its
        /// own.
        /// </summary>
        public void AddHandler_Validate(ModeComponent.FormModes formMode, ValidateEventHandler beforeEvent)
        {
            AddHandler(new ValidateContainer(formMode, true, beforeEvent));
        }

        /// <summary>
        /// Before and after validation handlers go in as two containers sharing one form mode.
        /// </summary>
        public void AddHandler_Validate(ModeComponent.FormModes formMode, ValidateEventHandler beforeEvent, ValidateEventHandler afterEvent)
        {
            AddHandler(new ValidateContainer(formMode, true, beforeEvent));
            AddHandler(new ValidateContainer(formMode, false, afterEvent));
        }

        #endregion

        #region KeyDown

        /// <summary>
        /// Same pattern for key presses in this column.
        /// </summary>
        public void AddHandler_KeyDown(ModeComponent.FormModes formMode, KeyDownEventHandler beforeEvent)
        {
            AddHandler(new KeyDownContainer(formMode, true, beforeEvent));
        }

        public void AddHandler_KeyDown(ModeComponent.FormModes formMode, KeyDownEventHandler beforeEvent, KeyDownEventHandler afterEvent)
        {
            AddHandler(new KeyDownContainer(formMode, true, beforeEvent));
            AddHandler(new KeyDownContainer(formMode, false, afterEvent));
        }

        #endregion

        #region GotFocus

        /// <summary>
        /// Same pattern for got-focus events.
        /// </summary>
        public void AddHandler_GotFocus(ModeComponent.FormModes formMode, GotFocusEventHandler beforeEvent)
        {
            AddHandler(new GotFocusContainer(formMode, true, beforeEvent));
        }

        public void AddHandler_GotFocus(ModeComponent.FormModes formMode, GotFocusEventHandler beforeEvent, GotFocusEventHandler afterEvent)
        {
            AddHandler(new GotFocusContainer(formMode, true, beforeEvent));
            AddHandler(new GotFocusContainer(formMode, false, afterEvent));
        }

        #endregion

        #region LostFocus

        /// <summary>
        /// Same pattern for lost-focus events.
        /// </summary>
        public void AddHandler_LostFocus(ModeComponent.FormModes formMode, LostFocusEventHandler beforeEvent)
        {
            AddHandler(new LostFocusContainer(formMode, true, beforeEvent));
        }

        public void AddHandler_LostFocus(ModeComponent.FormModes formMode, LostFocusEventHandler beforeEvent, LostFocusEventHandler afterEvent)
        {
            AddHandler(new LostFocusContainer(formMode, true, beforeEvent));
            AddHandler(new LostFocusContainer(formMode, false, afterEvent));
        }

        #endregion

        #region ComboSelect

        /// <summary>
        /// Same pattern for combo selections.
        /// </summary>
        public void AddHandler_ComboSelect(ModeComponent.FormModes formMode, ComboSelectEventHandler beforeEvent)
        {
            AddHandler(new ComboSelectContainer(formMode, true, beforeEvent));
        }

        public void AddHandler_ComboSelect(ModeComponent.FormModes formMode, ComboSelectEventHandler beforeEvent, ComboSelectEventHandler afterEvent)
        {
            AddHandler(new ComboSelectContainer(formMode, true, beforeEvent));
            AddHandler(new ComboSelectContainer(formMode, false, afterEvent));
        }
        #endregion

        #region ChooseFromList

        /// <summary>
        /// Same pattern for choose-from-list events on this column.
        /// </summary>
        public void AddHandler_ChooseFromList(ModeComponent.FormModes formMode, ChooseFromListEventHandler beforeEvent)
        {
            AddHandler(new ChooseFromListContainer(formMode, true, beforeEvent));
        }

        public void AddHandler_ChooseFromList(ModeComponent.FormModes formMode, ChooseFromListEventHandler beforeEvent, ChooseFromListEventHandler afterEvent)
        {
            AddHandler(new ChooseFromListContainer(formMode, true, beforeEvent));
            AddHandler(new ChooseFromListContainer(formMode, false, afterEvent));
        }

        #endregion

        #region RightClick

        /// <summary>
        /// Right-click containers take no form mode and go to the separate RightClickEvents
        /// registry. The keys are filled in here rather than through AddHandler, and no FormType is
        /// set.
        /// </summary>
        public void AddHandler_RightClick(RightClickEventHandler beforeEvent)
        {
            RightClickContainer container = new RightClickContainer(true, beforeEvent);
            container.ColUID = UniqueID;
            container.ItemUID = matrixUniqueId;
            container.FormUID = form.UniqueID;
            ItemBase.ItemBase.Instance.RightClickEvents.Register(container);
        }

        /// <summary>
        /// Registers the before container first. The variable is then reused for a new after
        /// container, so the first registration is left in place.
        /// </summary>
        public void AddHandler_RightClick(RightClickEventHandler beforeEvent, RightClickEventHandler afterEvent)
        {
            RightClickContainer container = new RightClickContainer(true, beforeEvent);
            container.ColUID = UniqueID;
            container.ItemUID = matrixUniqueId;
            container.FormUID = form.UniqueID;
            ItemBase.ItemBase.Instance.RightClickEvents.Register(container);

            container = new RightClickContainer(false, afterEvent);
            container.ColUID = UniqueID;
            container.ItemUID = matrixUniqueId;
            container.FormUID = form.UniqueID;
            ItemBase.ItemBase.Instance.RightClickEvents.Register(container);
        }

        #endregion

        /// <summary>
        /// Asks both registries to drop the entries keyed by this column. The item-event registry
        /// is also keyed by form type, matching what AddHandler stamps. It needs form, like the
        /// registration methods.
        /// </summary>
        public void RemoveAllHandlers()
        {
            ItemBase.ItemBase.Instance.RightClickEvents.DeRegister(form.UniqueID, matrixUniqueId, UniqueID);
            ItemBase.ItemBase.Instance.ItemEvents.DeRegister(form.Type, form.UniqueID, matrixUniqueId, UniqueID);
        }

        #endregion

        #region xml serialisation

        /// <summary>
        /// Appends a column element to parentNode and then adds its attributes. Booleans are
        /// written as "1" or "0", and the type as the SAP item-type number. Every value is read
        /// through the properties, so an attached column serialises its live COM settings and an
        /// unattached one its buffered fields.
        /// </summary>
        internal override void ToXml(XmlNode parentNode, XmlDocument xdoc)
        {
            XmlNode colNode = xdoc.CreateElement("column");
            parentNode.AppendChild(colNode);

            XmlAttribute attrib = xdoc.CreateAttribute("AffectsFormMode");
            attrib.Value = AffectsFormMode ? "1" : "0";
            colNode.Attributes.Append(attrib);

            attrib = xdoc.CreateAttribute("backcolor");
            attrib.Value = SAPColorConverter.ToSAPIntRGB(BackgroundColor).ToString();
            colNode.Attributes.Append(attrib);

            attrib = xdoc.CreateAttribute("description");
            attrib.Value = Description;
            colNode.Attributes.Append(attrib);

            attrib = xdoc.CreateAttribute("disp_description");
            attrib.Value = DisplayDesc ? "1" : "0";
            colNode.Attributes.Append(attrib);

            attrib = xdoc.CreateAttribute("editable");
            attrib.Value = Editable ? "1" : "0";
            colNode.Attributes.Append(attrib);

            attrib = xdoc.CreateAttribute("right_just");
            attrib.Value = RightJustified ? "1" : "0";
            colNode.Attributes.Append(attrib);

            attrib = xdoc.CreateAttribute("title");
            attrib.Value = Value;
            colNode.Attributes.Append(attrib);

            attrib = xdoc.CreateAttribute("type");
            attrib.Value = ((int)Type).ToString();
            colNode.Attributes.Append(attrib);

            attrib = xdoc.CreateAttribute("uid");
            attrib.Value = UniqueID;
            colNode.Attributes.Append(attrib);

            attrib = xdoc.CreateAttribute("val_off");
            attrib.Value = ValueOff;
            colNode.Attributes.Append(attrib);

            attrib = xdoc.CreateAttribute("val_on");
            attrib.Value = ValueOn;
            colNode.Attributes.Append(attrib);

            attrib = xdoc.CreateAttribute("visible");
            attrib.Value = Visible ? "1" : "0";
            colNode.Attributes.Append(attrib);

            attrib = xdoc.CreateAttribute("width");
            attrib.Value = Width.ToString();
            colNode.Attributes.Append(attrib);

            // On a loaded column each DataBind access builds a new wrapper, so the check and the
            // ToXml call work on two separate objects read from the same binding.
            if (DataBind != null)
                DataBind.ToXml(colNode, xdoc);

            // Written every time and left empty; ValidValues follows it as a sibling inside the
            // column element.
            XmlNode extendedObjectNode = xdoc.CreateElement("ExtendedObject");
            colNode.AppendChild(extendedObjectNode);

            if(ValidValues != null)
                ValidValues.ToXml(colNode, xdoc);
        }

        /// <summary>
        /// Columns add nothing to the framework XML.
        /// </summary>
        internal override void ToFrameworkXml(XmlNode parentNode)
        {
        }
        #endregion

        #region MatrixCells Wrapper
        /// <summary>
        /// Wraps a column's COM Cells collection, taken once at construction, and turns SAP's
        /// one-based indexing into zero-based.
        /// </summary>
        public class MatrixCells
        {
            #region members
            protected SAPbouiCOM.Cells cells;
            #endregion

            #region constructor
            internal MatrixCells(SAPbouiCOM.Column item)
            {
                cells = item.Cells;
            }
            #endregion

            #region properties
            /// <summary>
            /// Zero-based: index 0 returns Item(1), and the last cell is Count - 1.
            /// </summary>
            public MatrixCell this[int cellIndex]
            {
                get { return new MatrixCell(cells.Item(cellIndex + 1)); }
            }

            public int Count
            {
                get
                {
                    return cells.Count;
                }
            }
            #endregion

            /// <summary>
            /// Builds every cell wrapper up front and returns an enumerator over that list, so
            /// foreach sees the cells as they were at the start. With Count 3 it calls Item(1),
            /// Item(2) and Item(3). The method alone is enough for foreach, without an IEnumerable
            /// interface.
            /// </summary>
            public IEnumerator<MatrixCell> GetEnumerator()
            {
                List<MatrixCell> list = new List<MatrixCell>();
                for (int i = 0; i < cells.Count; i++)
                {
                    list.Add(new MatrixCell(cells.Item(i + 1)));
                }
                return list.GetEnumerator();
            }
        }
        #endregion

        #region MatrixCell Wrapper
        /// <summary>
        /// Thin wrapper over a single COM cell.
        /// </summary>
        public class MatrixCell
        {
            #region members
            protected SAPbouiCOM.Cell cell;
            #endregion

            #region constructor
            internal MatrixCell(SAPbouiCOM.Cell item)
            {
                cell = item;
            }
            #endregion

            #region methods
            /// <summary>
            /// Clicks the cell, casting the click type and modifier mask to the SAP types as
            /// ClickOnTitle does.
            /// </summary>
            public void Click(ClickTypes clickType, Modifier modifier)
            {
                cell.Click((SAPbouiCOM.BoCellClickType)clickType, (int)modifier);
            }
            #endregion

            #region properties
            /// <summary>
            /// Returns the raw COM Specific object; callers must cast it to the concrete item type
            /// themselves.
            /// </summary>
            public object Specific
            {
                get
                {
                    return cell.Specific;
                }
            } 
            #endregion
        }
        #endregion
    }
}
