using System;
using System.Xml;
using BelreLio.UI.Components;
using BelreLio.UI.EventHandling.ItemEvents;

namespace BelreLio.UI.Components
{
    /// <summary>
    /// The framework implementation of the SAP item type LinkedButton
    /// </summary>
    public class LinkedButton : Item
    {
        /// <summary>
        /// Internal reference to the ILinkedButton interface
        /// </summary>
        private ILinkedButton internalLinkedButton;

        /// <summary>
        /// The wrapper starts with no SAP object. The SAPObject setter replaces it once the item is
        /// bound, and it copies nothing from this first wrapper into the new one.
        /// </summary>
        internal LinkedButton(bool createdFromUid) :
            base(createdFromUid, ItemType.LinkedButton)
        {
            this.internalLinkedButton = Global.Factories.LinkedButton_GetInternal(null);
        }

        /// <summary>
        /// The different object types that a linked button can be connected to in SAP.
        /// </summary>
        public enum ObjectType
        {            
            /// <summary>
            /// These numbers are written to XML as plain integers and read back with a cast, so
            /// existing members must keep their values. A new member needs a number that no other
            /// member uses.
            /// </summary>
            None = -1,
            UserDefinedObject = 0, 
            GLAccounts = 1, 
            BusinessPartner = 2, 
            DiscountCodes = 3, 
            Items = 4, 
            VatGroup = 5, 
            SpecialPrices = 7, 
            User = 12, 
            Invoice = 13, 
            InvoiceCreditMemo = 14, 
            DeliveryNotes = 15, 
            DeliveryNotesReturns = 16, 
            Order = 17, 
            PurchaseInvoice = 18, 
            PurchaseInvoiceCreditMemo = 19, 
            GoodsReceiptPO = 20, 
            GoodsReturns = 21, 
            PurchaseOrder = 22, 
            Quotation = 23, 
            Receipt = 24, 
            Deposit = 25, 
            JournalVoucher = 28, 
            JournalPosting = 30, 
            ContactWithCustAndVend = 33, 
            RecurringTransactions = 34, 
            CreditCards = 36, 
            PaymentTermsTypes = 40, 
            VendorPayment = 46, 
            DeliveryTypes = 49, 
            ItemGroups = 52, 
            SalesEmployee = 53, 
            TransactionTemplates = 55, 
            CheckForPayment = 57, 
            GoodsReceipt = 59, 
            GoodsIssue = 60, 
            ProfitCenter = 61, 
            LoadingFactors = 62, 
            ProjectCodes = 63, 
            Warehouses = 64, 
            ProductTree = 66, 
            StockTransfers = 67, 
            WorkInstructions = 68, 
            ImportFile = 69, 
            DueDates = 71, 
            CustomerVendorCatalogNumber = 73, 
            PredatedDeposit = 76, 
            BudgetSystem = 78, 
            AlertsTemplate = 80, 
            SpecialPricesForGroups = 85, 
            RunExternalsApplications = 86, 
            UserDefaults = 93, 
            SerialNumbersForItems = 94, 
            SalesOpportunity = 97, 
            ItemBatchNumbers = 106, 
            UserValidValues = 110, 
            FinancePeriod = 111, 
            Drafts = 112, 
            AddressFormats = 113, 
            UserDisplayCategories = 114, 
            ConfirmationLevel = 120, 
            ConfirmationTemplates = 121, 
            ConfirmationDocumnets = 122, 
            ExpensesDefinition = 125, 
            SalesTaxAuthorities = 126, 
            SalesTaxCodes = 128, 
            AddressFormat = 131, 
            CorrectionInvoice = 132, 
            CashDiscount = 133, 
            VatIndicator = 135, 
            Indicator = 138, 
            GoodsShipment = 139, 
            AccountSegmentationCode = 143, 
            PaymentMethod = 147, 
            PickList = 156, 
            PaymentBlock = 159, 
            CentralBankIndicator = 161, 
            StockRevaluation = 162, 
            ContractTemplete = 170, 
            Employee = 171, 
            InstallBase = 176, 
            AgentPerson = 177, 
            WithHoldingTax = 178, 
            BillOfExchange = 181, 
            BillOfExchangeTransaction = 182, 
            FileFormat = 183, 
            PeriodIndicator = 184, 
            HolidaysTable = 186, 
            BPBankAccount = 187, 
            ServiceCallSolution = 189, 
            ServiceContract = 190, 
            ServiceCall = 191, 
            DunningTerms = 196, 
            SalesForecast = 198, 
            Territory = 200, 
            ProductionOrder = 202, 
            PackageType = 206, 
            PredefinedText = 215
        }

        /// <summary>
        /// Create a new instance
        /// </summary>
        /// <returns></returns>
        public static LinkedButton CreateNew()
        {
            return Global.Factories.LinkedButton_CreateNew();
        }

        /// <summary>
        /// Create a new instance with a specific unique id
        /// </summary>
        /// <param name="unqiueId"></param>
        /// <returns></returns>
        public static LinkedButton CreateNew(string unqiueId)
        {
            return Global.Factories.LinkedButton_CreateNew(unqiueId);
        }

        /// <summary>
        /// Get an item from an existing item
        /// </summary>
        /// <param name="form"></param>
        /// <param name="uniqueId"></param>
        /// <returns></returns>
        public static LinkedButton GetFromUID(Form form, string uniqueId)
        {
            return Global.Factories.LinkedButton_GetFromUID(form, uniqueId);
        }

        internal static LinkedButton GetFromSAPObject(Form form, SAPbouiCOM.Item item)
        {
            return Global.Factories.LinkedButton_GetFromSAPObject(form, item);
        }

        internal static LinkedButton GetFromXml(Form form, XmlNode node)
        {
            return Global.Factories.LinkedButton_GetFromXML(form, node);
        }

        internal override SAPbouiCOM.Item SAPObject
        {
            set
            {
                // The base item is bound first, then the wrapper is rebuilt around value.Specific.
                // The cast fails unless the bound SAP item is a linked button.
                base.SAPObject = value;
                this.internalLinkedButton = Global.Factories.LinkedButton_GetInternal((SAPbouiCOM.LinkedButton)value.Specific);
            }
        }

        /// <summary>
        /// The LinkedObject property of a LinkedButton item allows the user to link a LinkedButton item to a predefined object in the system.
        /// </summary>
        public ObjectType LinkedObject
        {
            get { return internalLinkedButton.LinkedObject; }
            set { internalLinkedButton.LinkedObject = value; }
        }

        /// <summary>
        /// The LinkedObject property allows the user to link a LinkedButton item to an object in SAP. When LinkedObject is -1, then LinkedObjectType allows the user to set numbers representing a specific UDO in the system.
        /// </summary>
        public string LinkedObjectType
        {
            get { return internalLinkedButton.LinkedObjectType; }
            set { internalLinkedButton.LinkedObjectType = value; }
        }

        /// <summary>
        /// Add a eventhandler that handles the click event
        /// </summary>
        /// <param name="formMode"></param>
        /// <param name="beforeEvent"></param>
        public void AddHandler_Click(ModeComponent.FormModes formMode, ClickEventHandler beforeEvent)
        {
            // The true flag registers the handler for the before phase only.
            this.AddHandler(new ClickContainer(formMode, true, beforeEvent));
        }

        /// <summary>
        /// Add a eventhandler that handles the click event
        /// </summary>
        /// <param name="formMode"></param>
        /// <param name="beforeEvent"></param>
        /// <param name="afterEvent"></param>
        public void AddHandler_Click(ModeComponent.FormModes formMode, ClickEventHandler beforeEvent, ClickEventHandler afterEvent)
        {
            // The two phases get separate containers with the same form mode, before (true) and
            // then after (false).
            this.AddHandler(new ClickContainer(formMode, true, beforeEvent));
            this.AddHandler(new ClickContainer(formMode, false, afterEvent));
        }

        /// <summary>
        /// Add a eventhandler that handles the item pressed event
        /// </summary>
        /// <param name="formMode"></param>
        /// <param name="beforeEvent"></param>
        public void AddHandler_ItemPressed(ModeComponent.FormModes formMode, ItemPressedEventHandler beforeEvent)
        {
            this.AddHandler(new ItemPressedContainer(formMode, true, beforeEvent));
        }

        /// <summary>
        /// Add a eventhandler that handles the item pressed event
        /// </summary>
        /// <param name="formMode"></param>
        /// <param name="beforeEvent"></param>
        /// <param name="afterEvent"></param>
        public void AddHandler_ItemPressed(ModeComponent.FormModes formMode, ItemPressedEventHandler beforeEvent, ItemPressedEventHandler afterEvent)
        {
            this.AddHandler(new ItemPressedContainer(formMode, true, beforeEvent));
            this.AddHandler(new ItemPressedContainer(formMode, false, afterEvent));
        }

        /// <summary>
        /// Generate the specific to Xml
        /// </summary>
        /// <param name="parentNode"></param>
        /// <param name="xdoc"></param>
        /// <returns></returns>
        protected override XmlNode ToSpecificXml(XmlNode parentNode, XmlDocument xdoc)
        {
            XmlNode node = base.ToSpecificXml(parentNode, xdoc);

            XmlAttribute attr = xdoc.CreateAttribute("linkedObject");
            // A user-defined object (0) is written as an empty attribute instead of its number.
            // FromSpecificXml skips empty values, so after a round trip LinkedObject keeps
            // whatever value it already had.
            if (LinkedObject != ObjectType.UserDefinedObject)
            {
                attr.Value = ((int)LinkedObject).ToString();
            }
            else
            {
                attr.Value = "";
            }
            node.Attributes.Append(attr);

            // This name is capitalised differently from linkedObject. FromSpecificXml reads the
            // same spelling, so change both together.
            attr = xdoc.CreateAttribute("LinkedObjectType");
            attr.Value = LinkedObjectType;
            node.Attributes.Append(attr);

            return node;
        }

        /// <summary>
        /// Restore from the specific Xml node
        /// </summary>
        /// <param name="node"></param>
        protected override void FromSpecificXml(XmlNode node)
        {

            // If the attribute is missing or empty, LinkedObject is left unchanged.
            if (node.Attributes["linkedObject"] != null &&
                !string.IsNullOrEmpty(node.Attributes["linkedObject"].Value))
            {
                try
                {
                    // The cast accepts any int, including numbers that match no ObjectType member.
                    // Only FormatException is rewrapped here; a number outside the int range
                    // raises OverflowException, which passes straight through.
                    this.LinkedObject = (ObjectType)int.Parse(node.Attributes["linkedObject"].Value);
                }
                catch (FormatException)
                {
                    throw new FormatException("The linkedObject attribute has a wrong number format");
                }
            }
            // If present but empty, it is applied as an empty string, unlike linkedObject.
            if (node.Attributes["LinkedObjectType"] != null)
            {
                this.LinkedObjectType = node.Attributes["LinkedObjectType"].Value;
            }
        }

        /// <summary>
        /// Framework XML uses lower-case attribute names. Unlike ToSpecificXml, it always writes
        /// the number, so a user-defined object appears here as 0.
        /// </summary>
        protected override void ToSpecificFrameworkXml(XmlNode itemNode)
        {
            XmlDocument doc = itemNode.OwnerDocument;
            XmlAttribute attr = doc.CreateAttribute("linkedobject");
            attr.Value = ((int)LinkedObject).ToString();
            itemNode.Attributes.Append(attr);

            attr = doc.CreateAttribute("linkedobjecttype");
            attr.Value = LinkedObjectType;
            itemNode.Attributes.Append(attr);
        }
    }

}
