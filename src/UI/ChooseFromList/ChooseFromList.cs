/*
 * Shows an SAP Business One dialog that lists the rows of a caller-supplied SELECT statement in a
 * grid and reports the chosen row back through an event. ChooseFromList builds the dialog from an
 * embedded form XML template, giving it the uid "SWACFL" plus a number taken from a static
 * counter. It runs the query into a form data table named "table" and binds that table to grid
 * item "1003". While the dialog is open it listens on Global.ItemEvent; a double-click, the OK
 * button "3" or Enter turns the chosen grid row into a ChoosFromListResult, then the handler
 * detaches and the form closes. ShowChooseFromList opens the dialog only when exists finds no
 * match for the typed value, while ShowSelectFromList always opens it and preselects the matching
 * row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SAPbouiCOM;
using System.Xml;
using System.IO;
using System.Text.RegularExpressions;
using BelreLio.Messaging;

namespace BelreLio.UI.ChooseFromList
{
    /// <summary>
    /// Carries one pick: the column values of the chosen row plus the dialog uid and the caller's
    /// form, item, column and row that were given to ChooseFromList.
    /// </summary>
    [Obsolete("Please use the BelreLio.UI.Dialogs.ChooseFromList")]
    public class ChoosFromListResult
    {
        private string chooseFromListUid;
        private string formUid;
        private string itemUid;
        private string colUid;
        private int row;

        /// <summary>
        /// Holds the caller's dictionary by reference, not a copy; keys are grid column captions
        /// and values are the cell text of the chosen row.
        /// </summary>
        Dictionary<string, string> values = new Dictionary<string, string>();

        /// <summary>
        /// chooseFromListUID receives the dialog form's uid from GenEvent, and row is the caller
        /// row stored on ChooseFromList, not the grid row that was picked.
        /// </summary>
        public ChoosFromListResult(Dictionary<string, string> values, string chooseFromListUID,
            string formUid, string itemUID, string colUID, int row)
        {
            this.values = values;
            this.formUid = formUid;
            this.chooseFromListUid = chooseFromListUID;
            this.itemUid = itemUID;
            this.colUid = colUID;
            this.row = row;
        }

        public Dictionary<string, string> Values
        {
            get { return values; }
        }

        public string ChooseFromListUid
        {
            get { return chooseFromListUid; }
        }

        public string FormUid
        {
            get { return formUid; }
        }

        public string ItemUid
        {
            get { return itemUid; }
        }

        public string ColUid
        {
            get { return colUid; }
        }

        public int Row
        {
            get { return row; }
        }
    }

    [Obsolete("Please use the BelreLio.UI.Dialogs.ChooseFromList")]
    class NamespaceDoc
    {
    }

    [Obsolete("Please use the BelreLio.UI.Dialogs.ChooseFromList")]
    public class ChooseFromList
    {
        /// <summary>
        /// Raised from GenEvent with the chosen row; with no handler attached the pick is dropped,
        /// but the dialog still closes.
        /// </summary>
        public event ChooseFromListHandler ChooseFromListEvent;

        /// <summary>
        /// Shared by all instances; each constructor call increments it, which gives separate
        /// instances distinct form uids.
        /// </summary>
        private static int uidCounter = 0;
        private string clfID;
        /// <summary>
        /// Form uid of the opened dialog, set by Load as "SWACFL" + clfID; null until Load runs.
        /// </summary>
        private string uid;
        private string itemUID;
        private string formUID;
        private string colUID;
        private string fieldname;
        private int row;
        private string sql;

        public string ChooseFromListID
        {
            get
            {
                return clfID;
            }
        }

        /// <summary>
        /// Reads the shared counter as it is now: from the constructor that is the count just
        /// taken, and from the ItemUID setter it is whatever count the most recent construction
        /// left.
        /// </summary>
        private void gencflID()
        {
            clfID = "" + uidCounter;
        }

        public string ItemUID
        {
            get
            {
                return itemUID;
            }
            set
            {
                itemUID = value;
                gencflID();
            }
        }

        /// <summary>
        /// Gid / Matrix form id
        /// </summary>
        public string FormUID
        {
            get
            {
                return formUID;
            }
            set
            {
                formUID = value;
            }
        }

        /// <summary>
        /// Field to return (ex: cardcode), probably a Hidden field ;)
        /// </summary>
        public string ColUID
        {
            get
            {
                return colUID;
            }
            set
            {
                colUID = value;
            }
        }

        /// <summary>
        /// Name of the field to return
        /// </summary>
        public string FieldName
        {
            get
            {
                return fieldname;
            }
            set
            {
                fieldname = value;
            }
        }

        /// <summary>
        /// Current Row
        /// </summary>
        public int Row
        {
            get
            {
                return row;
            }
            set
            {
                row = value;
            }
        }

        /// <summary>
        /// Choose From List title
        /// </summary>
        public string Title
        {
            get
            {
                return title;
            }
            set
            {
                title = value;
            }
        }

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="fieldname">The field you want to return (ex: cardcode), can not contain whitespace</param>
        /// <param name="sql">sql select statement (SELECT cardname, cardcode FROM OCRD)</param>
        /// <param name="formUid"></param>
        /// <param name="itemUID"> </param>
        public ChooseFromList(string fieldname, string sql, string formUid, string itemUID)
            : this(fieldname, sql, formUid, itemUID, "undef", 0)
        {
        }

        /// <summary>
        /// Applied to fm.Title after the form is created, so it overrides the title written into
        /// formxml.
        /// </summary>
        string title = "Choose From List";

        /// <summary>
        /// Form template with button uid "3" (caption OK) and grid uid "1003"; the form uid
        /// attribute is left empty and filled in by Load.
        /// </summary>
        private string formxml = @"<?xml version=""1.0"" encoding=""utf-16""?><Application><forms><action type=""add""><form uid="""" FormType=""type3"" appformnumber=""12232"" type=""0"" BorderStyle=""0""  title=""" + "Choose From List" + @""" visible=""1"" default_button=""3"" pane=""1"" color=""0"" left=""312"" top=""299"" width=""600"" height=""335"" client_width=""600"" client_height=""400"" AutoManaged=""1"" SupportedModes=""15"" ObjectType=""191"" mode=""1""><items><action type=""add""><item uid=""3"" type=""4"" left=""10"" tab_order=""0"" width=""60"" top=""275"" height=""20"" visible=""1"" enabled=""1"" from_pane=""0"" to_pane=""0"" disp_desc=""0"" right_just=""0"" description="""" linkto="""" forecolor=""-1"" backcolor=""-1"" text_style=""0"" font_size=""-1"" supp_zeros=""0"" AffectsFormMode=""0""><specific caption=""OK""/><AutoManagedAttribute/></item><item uid=""1003"" type=""128"" left=""10"" tab_order=""0"" width=""580"" top=""5"" height=""268"" visible=""1"" enabled=""1"" from_pane=""0"" to_pane=""0"" disp_desc=""0"" right_just=""0"" description="""" linkto="""" forecolor=""-1"" backcolor=""-1"" text_style=""0"" font_size=""-1"" supp_zeros=""0"" AffectsFormMode=""0""><AutoManagedAttribute/></item></action></items></form></action></forms></Application>";

        /// <summary>
        /// Contructor
        /// </summary>
        /// <param name="fieldname">The field you want to return (ex: cardcode)</param>
        /// <param name="sql">sql select statement (SELECT cardname, cardcode FROM OCRD)</param>
        /// <param name="formUid"></param>
        /// <param name="itemUID"> </param>
        /// <param name="colUID"> </param>
        /// <param name="row"> </param>
        public ChooseFromList(string fieldname, string sql, string formUid, string itemUID, string colUID, int row)
        {
            this.fieldname = fieldname;
            this.sql = sql;

            this.itemUID = itemUID;
            this.formUID = formUid;
            this.colUID = colUID;
            this.row = row;
            // Incrementing before gencflID means the first instance gets id "1".
            uidCounter++;
            gencflID();
        }

        /// <summary>
        /// Receives every application item event while subscribed; each branch first checks fUID ==
        /// uid, so events of other forms pass through untouched, and bubbleEvent is never changed.
        /// </summary>
        private void Global_ItemEvent(string fUID, ref SAPbouiCOM.ItemEvent pVal, ref bool bubbleEvent)
        {
            // Closing the dialog without a pick detaches the handler before the form goes away, so
            // no result is raised.
            if (fUID == uid && pVal.EventType == BoEventTypes.et_FORM_CLOSE && pVal.Before_Action == true)
            {
                Global.ItemEvent -= new Global.ItemEventHandler(Global_ItemEvent);
            }

            // pVal.Row is the double-clicked grid row, which GenEvent maps to its data table row.
            if (fUID == uid && pVal.EventType == BoEventTypes.et_DOUBLE_CLICK
                               && pVal.ItemUID == "1003" && pVal.Before_Action == false)
            {
                GenEvent(pVal.Row);
                Global.ItemEvent -= new Global.ItemEventHandler(Global_ItemEvent);
                CloseForm();
            }

            // The button press carries no row of its own, so the first selected grid row in
            // selection order is used.
            if (fUID == uid && pVal.ItemUID == "3" && pVal.EventType == BoEventTypes.et_ITEM_PRESSED && pVal.Before_Action == false)
            {
                SAPbouiCOM.Form fm = B1Connector.GetB1Connector().Application.Forms.Item(uid);
                Grid m = ((Grid)fm.Items.Item("1003").Specific);
                GenEvent(m.Rows.SelectedRows.Item(0, SAPbouiCOM.BoOrderType.ot_SelectionOrder));
                Global.ItemEvent -= new Global.ItemEventHandler(Global_ItemEvent);
                CloseForm();
            }

            // On enter
            if (fUID == uid && pVal.EventType == BoEventTypes.et_KEY_DOWN
                    && pVal.Before_Action == false
                    && pVal.CharPressed == '\r')
            {
                GenEvent(pVal.Row);
                Global.ItemEvent -= new Global.ItemEventHandler(Global_ItemEvent);
                CloseForm();
            }

            // These three checks run before the action and return early; '&' moves the selection
            // one row back, and '\t' or '(' move it one row forward.
            if (fUID == uid && pVal.EventType == BoEventTypes.et_FORM_KEY_DOWN
                        && pVal.Before_Action == true
                        && pVal.CharPressed == '&')
            {
                Select(-1);
                return;
            }

            if (fUID == uid && pVal.EventType == BoEventTypes.et_FORM_KEY_DOWN
                        && pVal.Before_Action == true
                        && pVal.CharPressed == '\t')
            {
                Select(+1);
                return;
            }

            if (fUID == uid && pVal.EventType == BoEventTypes.et_FORM_KEY_DOWN
                        && pVal.Before_Action == true
                        && pVal.CharPressed == '(')
            {
                Select(+1);
                return;
            }

        }

        /// <summary>
        /// Moves the selection relative to the first selected row by clicking the grid's row
        /// header; with grid row 4 selected, relativePos -1 clicks at the data table index of grid
        /// row 3.
        /// </summary>
        private void Select(int relativePos)
        {
            SAPbouiCOM.Form fm = B1Connector.GetB1Connector().Application.Forms.Item(uid);
            Grid m = ((Grid)fm.Items.Item("1003").Specific);
            GridColumn c = m.Columns.Item("RowsHeader");
            c.Click(m.GetDataTableRowIndex(relativePos + m.Rows.SelectedRows.Item(0, SAPbouiCOM.BoOrderType.ot_SelectionOrder)), false, 0);
        }

        private void CloseForm()
        {
            SAPbouiCOM.Form fm = B1Connector.GetB1Connector().Application.Forms.Item(uid);
            fm.Close();
        }

        /// <summary>
        /// The row parameter is a grid row and is rebound to its data table index, while the result
        /// still carries this.row. Each column caption serves both as dictionary key and as the
        /// column name read from "table".
        /// </summary>
        private void GenEvent(int row)
        {
            try
            {
                SAPbouiCOM.Form fm = B1Connector.GetB1Connector().Application.Forms.Item(uid);
                Grid m = ((Grid)fm.Items.Item("1003").Specific);
                row = m.GetDataTableRowIndex(row);
                Dictionary<string, string> hs = new Dictionary<string, string>();
                string colHead;

                foreach (GridColumn c in m.Columns)
                {
                    colHead = c.TitleObject.Caption;
                    hs.Add(colHead, fm.DataSources.DataTables.Item("table").GetValue(colHead, row).ToString());
                }

                if (ChooseFromListEvent != null)
                {
                    ChooseFromListEvent(new ChoosFromListResult(hs, uid, formUID, itemUID, colUID, this.row));
                }
            }
            catch (Exception ex)
            {
                Debug.WLine("Error in GenEvent: " + ex.Message);
                Global.ItemEvent -= new Global.ItemEventHandler(Global_ItemEvent);
            }
        }

        /// <summary>
        /// Get's/Set's the sql statement for 
        /// the choose from list SELECT statement
        /// </summary>
        public string SQL
        {
            get
            {
                return sql;
            }
            set
            {
                sql = value;
            }
        }

        public delegate void ChooseFromListHandler(ChoosFromListResult res);

        /// <summary>
        /// When exists finds a row for fieldValue, nothing is shown and no event fires.
        /// </summary>
        public void ShowChooseFromList(string fieldValue)
        {
            if (!exists(fieldValue))
            {
                // Failures in Load or in subscribing are swallowed here.
                try
                {
                    Load(formxml);
                    Global.ItemEvent += new Global.ItemEventHandler(Global_ItemEvent);
                }
                catch
                { }

                SAPbouiCOM.Form fm = B1Connector.GetB1Connector().Application.Forms.Item(uid);
                try
                {
                    fm.Title = title;
                    SAPbouiCOM.Grid m = ((Grid)fm.Items.Item("1003").Specific);
                    try
                    {
                        // Adding throws when the form already has a data table named "table"; that
                        // is ignored and the existing table is reused.
                        fm.DataSources.DataTables.Add("table");
                    }
                    catch
                    {
                    }
                    Debug.WLine(sql);
                    // Prepends fieldname only when the statement lacks it after a space, and
                    // stores the rewrite back in sql, so a later call does not add it twice.
                    // "SELECT cardname FROM OCRD" with cardcode becomes "SELECT cardcode,cardname
                    // FROM OCRD"; with DISTINCT the field goes after that keyword. Regex.Replace
                    // rewrites every match, subqueries included.
                    if (!sql.ToLower().Contains(" " + fieldname.ToLower()))
                    {
                        if (sql.ToLower().Contains("select distinct"))
                        {
                            sql = Regex.Replace(sql, "select distinct ", k => k.Value + fieldname + ",", RegexOptions.IgnoreCase);
                        }
                        else
                        {
                            sql = Regex.Replace(sql, "select ", k => k.Value + fieldname + ",", RegexOptions.IgnoreCase);
                        }
                    }

                    fm.DataSources.DataTables.Item("table").ExecuteQuery(sql);
                    m.SelectionMode = BoMatrixSelect.ms_Auto;
                    m.DataTable = fm.DataSources.DataTables.Item("table");

                    // Columns are made read-only so the grid serves only for picking.
                    if (m.Columns.Count != 0)
                    {
                        foreach (GridColumn c in m.Columns)
                        {
                            c.Editable = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The exception is logged and rethrown; finally still unfreezes the form.
                    Debug.WLine(" Choose from List error " + ex);
                    throw (ex);
                }
                finally
                {
                    fm.Freeze(false);
                }
            }
        }

        /// <summary>
        /// Always opens the dialog, and selects the row whose first column equals fieldValue, or
        /// grid row 0 when none does.
        /// </summary>
        public void ShowSelectFromList(string fieldValue)
        {
            try
            {
                Load(formxml);
                Global.ItemEvent += new Global.ItemEventHandler(Global_ItemEvent);
            }
            catch
            { }

            SAPbouiCOM.Form fm = B1Connector.GetB1Connector().Application.Forms.Item(uid);
            fm.Freeze(true);
            try
            {
                fm.Title = title;
                SAPbouiCOM.Grid m = ((Grid)fm.Items.Item("1003").Specific);
                try
                {
                    fm.DataSources.DataTables.Add("table");
                }
                catch
                {

                }
                // Prepends fieldname without checking the statement and stores the result back in
                // sql; this makes it the first column, which the code below hides and searches.
                sql = Regex.Replace(sql, "select ", k => k.Value + fieldname + ",", RegexOptions.IgnoreCase);
                Debug.WLine(sql);
                fm.DataSources.DataTables.Item("table").ExecuteQuery(sql);
                m.SelectionMode = BoMatrixSelect.ms_Auto;
                m.DataTable = fm.DataSources.DataTables.Item("table");
                if (m.Columns.Count != 0)
                {
                    // The first column is the prepended fieldname; width 0 hides it while its
                    // values stay readable from the data table.
                    IEnumerator en = m.Columns.GetEnumerator();
                    en.MoveNext();
                    GridColumn gc = (GridColumn)en.Current;
                    gc.Width = 0;
                    foreach (GridColumn c in m.Columns)
                    {
                        c.Editable = false;
                    }

                    int curR = 0;
                    // Compares fieldValue with data table column 0 of each grid row, mapped
                    // through GetDataTableRowIndex, stopping at the first match.
                    for (int i = 0; i < m.Rows.Count; i++)
                    {
                        if (fieldValue == fm.DataSources.DataTables.Item("table").GetValue(0, m.GetDataTableRowIndex(i)).ToString())
                        {
                            curR = i;
                            break;
                        }
                    }

                    GridColumn c2 = m.Columns.Item("RowsHeader");
                    // The form is unfrozen for the row header click and frozen again before
                    // leaving the try block, whose finally releases it.
                    fm.Freeze(false);
                    c2.Click(curR, false, 0);
                    fm.Freeze(true);
                }
            }
            catch (Exception ex)
            {
                Debug.WLine(" Choose from List error " + ex);
                throw (ex);
            }
            finally
            {
                fm.Freeze(false);
            }
        }

        /// <summary>
        /// Returns true when the query, narrowed to rows whose fieldname equals value, yields any
        /// row, and false on any exception.
        /// </summary>
        public bool exists(string value)
        {
            SAPbobsCOM.Recordset sql2 = ((SAPbobsCOM.Recordset)B1Connector.GetB1Connector().Company.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset));
            try
            {
                sql2 = ((SAPbobsCOM.Recordset)B1Connector.GetB1Connector().Company.GetBusinessObject(SAPbobsCOM.BoObjectTypes.BoRecordset));
                // Each "where", in any case, becomes a WHERE on the cast field joined by AND to
                // the original condition; null counts as empty and single quotes are doubled. With
                // cardcode and O'K, "... WHERE cardtype='C'" becomes "... WHERE CAST(cardcode AS
                // NVARCHAR) = 'O''K' AND  cardtype='C'"; without a where the statement runs
                // unchanged.
                string query = Regex.Replace(sql, "where", k => "WHERE CAST(" + fieldname + " AS NVARCHAR) = '" + (value ?? "").Replace("'", "''") + "' AND ", RegexOptions.IgnoreCase);
                Debug.WLine(query);
                sql2.DoQuery(query);
                if (sql2.RecordCount > 0)
                    return true;
                else
                    return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Parses the formxml template, swaps $path$ in any picture attribute for
        /// Global.BaseDirectory, writes the uid into the form element, scales the layout with
        /// UIScaling.ResizeForm and creates the form from the result.
        /// </summary>
        public void Load(string xml)
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(new StringReader(formxml));
            // Every branch of Global_ItemEvent compares against uid, so it is fixed here before
            // the callers subscribe; clfID "3" gives "SWACFL3".
            uid = "SWACFL" + clfID;
            foreach (XmlNode node in xDoc.SelectNodes(@"//@picture"))
            {
                node.Value = node.Value.Replace("$path$", Global.BaseDirectory);
            }
            ((XmlAttribute)(xDoc.SelectSingleNode("/Application/forms/action/form/@uid"))).Value = uid;
            XmlNode scaledApplication = BelreLio.Utils.UIScaling.ResizeForm(xDoc.SelectSingleNode("/Application"));
            UI.Components.Form.GetFormFromXML(scaledApplication.OuterXml);
        }
    }
}
