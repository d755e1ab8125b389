/*
 * Wraps one ActiveX item on an SAP Business One form and lets callers set its class ID and reach
 * the hosted control. CreateNew builds an unbound item, and any ClassID assigned before binding is
 * held in a local field. When the SAPObject setter later binds a newly created item, it pushes
 * that held class ID onto the SAP control. GetFromUID and GetFromSAPObject instead wrap an item
 * that already exists on a form, so its existing class ID is left alone. Once bound, Object and
 * ClassID read the live control directly, and each AddHandler overload registers before and/or
 * after event containers for a form mode.
 */
using System;

namespace BelreLio.UI.Components
{
	public class ActiveX : Item
	{
		/// <summary>
		/// createdFromUid is passed to the base class and later read by the SAPObject setter to
		/// decide whether the buffered class ID should be applied.
		/// </summary>
		protected ActiveX(bool createdFromUid)
			: base(createdFromUid, ItemType.ActiveX)
		{
		}

		public static ActiveX CreateNew()
		{
			return new ActiveX(false);
		}

		/// <summary>
		/// Finds the live SAP form by the wrapper form's UniqueID, takes the named item from it,
		/// and throws if the lookup yields null.
		/// </summary>
		public static ActiveX GetFromUID(Form form, string uniqueId)
		{
			ActiveX activeX =
				new ActiveX(true)
				{
					SAPObject =
						B1Connector
						.GetB1Connector()
						.Application
						.Forms
						.Item(form.UniqueID)
						.Items
						.Item(uniqueId)
				};
			if (activeX.SAPObject == null)
			{
				throw new Exceptions.CouldNotCreateObjectException("ActiveX with unique id " + uniqueId + " not found");
			}
			// The form fields are filled only after SAPObject is assigned and the null check
			// passes, so a failed lookup leaves no half-linked wrapper behind.
			activeX.FormUniqueId = form.UniqueID;
			activeX.FormType = form.Type;
			activeX.Form = form;
			return activeX;
		}

		/// <summary>
		/// Wraps an item the caller already holds, with no lookup and no null check; it is marked
		/// as created from a UID, so its class ID is kept as it is.
		/// </summary>
		internal static ActiveX GetFromSAPObject(Form form, SAPbouiCOM.Item item)
		{
			return new ActiveX(true)
			{
				SAPObject = item,
				FormUniqueId = form.UniqueID,
				FormType = form.Type,
				Form = form
			};
		}

		/// <summary>
		/// Stays null until SAPObject is set, and Object and ClassID use null to mean "not yet
		/// loaded to SAP".
		/// </summary>
		private SAPbouiCOM.ActiveX sapActiveX;

		internal override SAPbouiCOM.Item SAPObject
		{
			set
			{
				base.SAPObject = value;
				this.sapActiveX = (SAPbouiCOM.ActiveX)value.Specific;

				// Only newly created items get the buffered class ID; an empty buffer leaves the
				// control's own value unchanged.
				if (!createdFromUid)
				{
					if (!string.IsNullOrEmpty(classID))
					{
						sapActiveX.ClassID = classID;
					}
				}
			}
		}

		public object Object
		{
			get
			{
				if (this.sapActiveX == null)
				{
					// Reading Object before binding fails here, rather than returning null.
					throw new Exceptions.OperationNotAllowedException("Item has the be loaded to SAP before using this property.");
				}
				return sapActiveX.Object;
			}
		}

		/// <summary>
		/// Buffer for ClassID before binding; an empty string means no class ID was requested.
		/// </summary>
		protected string classID = "";

		/// <summary>
		/// Before binding, get and set use the buffer; after binding, they pass straight through to
		/// the SAP control, and the buffer is no longer read.
		/// </summary>
		public string ClassID
		{
			get
			{
				if (sapActiveX == null)
				{
					return classID;
				}
				return sapActiveX.ClassID;
			}
			set
			{
				if (this.sapActiveX == null)
				{
					this.classID = value;
				}
				else
				{
					sapActiveX.ClassID = value;
				}
			}
		}

		public void AddHandler_Click(ModeComponent.FormModes formMode, EventHandling.ItemEvents.ClickEventHandler beforeEvent)
		{
			AddHandler(new EventHandling.ItemEvents.ClickContainer(formMode, true, beforeEvent));
		}

		/// <summary>
		/// Registers the before handler (flag true) and then the after handler (flag false), both
		/// under the same form mode.
		/// </summary>
		public void AddHandler_Click(ModeComponent.FormModes formMode, EventHandling.ItemEvents.ClickEventHandler beforeEvent, EventHandling.ItemEvents.ClickEventHandler afterEvent)
		{
			AddHandler(new EventHandling.ItemEvents.ClickContainer(formMode, true, beforeEvent));
			AddHandler(new EventHandling.ItemEvents.ClickContainer(formMode, false, afterEvent));
		}

		public void AddHandler_DoubleClick(ModeComponent.FormModes formMode, EventHandling.ItemEvents.DoubleClickEventHandler beforeEvent)
		{
			AddHandler(new EventHandling.ItemEvents.DoubleClickContainer(formMode, true, beforeEvent));
		}

		public void AddHandler_DoubleClick(ModeComponent.FormModes formMode, EventHandling.ItemEvents.DoubleClickEventHandler beforeEvent, EventHandling.ItemEvents.DoubleClickEventHandler afterEvent)
		{
			AddHandler(new EventHandling.ItemEvents.DoubleClickContainer(formMode, true, beforeEvent));
			AddHandler(new EventHandling.ItemEvents.DoubleClickContainer(formMode, false, afterEvent));
		}

		public void AddHandler_GotFocus(ModeComponent.FormModes formMode, EventHandling.ItemEvents.GotFocusEventHandler beforeEvent)
		{
			AddHandler(new EventHandling.ItemEvents.GotFocusContainer(formMode, true, beforeEvent));
		}

		public void AddHandler_GotFocus(ModeComponent.FormModes formMode, EventHandling.ItemEvents.GotFocusEventHandler beforeEvent, EventHandling.ItemEvents.GotFocusEventHandler afterEvent)
		{
			AddHandler(new EventHandling.ItemEvents.GotFocusContainer(formMode, true, beforeEvent));
			AddHandler(new EventHandling.ItemEvents.GotFocusContainer(formMode, false, afterEvent));
		}

		public void AddHandler_LostFocus(ModeComponent.FormModes formMode, EventHandling.ItemEvents.LostFocusEventHandler beforeEvent)
		{
			AddHandler(new EventHandling.ItemEvents.LostFocusContainer(formMode, true, beforeEvent));
		}

		public void AddHandler_LostFocus(ModeComponent.FormModes formMode, EventHandling.ItemEvents.LostFocusEventHandler beforeEvent, EventHandling.ItemEvents.LostFocusEventHandler afterEvent)
		{
			AddHandler(new EventHandling.ItemEvents.LostFocusContainer(formMode, true, beforeEvent));
			AddHandler(new EventHandling.ItemEvents.LostFocusContainer(formMode, false, afterEvent));
		}
	}
}
