using System;
using System.Linq;
using BelreLio;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelreLio.Tests
{
    /// <summary>
    /// Starts the add-on once for all tests as the client would: with the stand-in company's
    /// connection string. On a company without stored settings the framework asks for the direct
    /// database connection; the dialog is confirmed as it comes up.
    /// </summary>
    internal static class Client
    {
        internal const string ConnectionString = "Server=127.0.0.1;CompanyDB=BELRELIO;UserName=manager;Password=manager;DbUserName=postgres;DbPassword=";

        private static readonly B1Connector connector;

        static Client()
        {
            B1Connector.ClientConnectionString = ConnectionString;
            ConfirmDialogs();
            connector = B1Connector.GetB1Connector();
            UI.ItemBase.ItemBase.Instance.ToString();
            UI.MenuBase.MenuBase.Instance.ToString();
        }

        /// <summary>
        /// Puts the add-on back as the client started it, after a test connected as the web front end
        /// does (WebConnector.Connect replaces the connector and switches the view).
        /// </summary>
        internal static void Restore()
        {
            Instance.SetValue(null, connector);
            B1Connector.ClientConnectionString = ConnectionString;
            Global.View = Global.ViewState.SAP;
        }

        /// <summary>Starts the add-on again as the client would with another connection string; Restore puts the first start back.</summary>
        internal static B1Connector Start(string connectionString)
        {
            Instance.SetValue(null, null);
            B1Connector.ClientConnectionString = connectionString;
            return B1Connector.GetB1Connector();
        }

        private static System.Reflection.FieldInfo Instance
        {
            get { return typeof(B1Connector).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static); }
        }

        internal static SAPbouiCOM.Application App
        {
            get { return B1Connector.GetB1Connector().Application; }
        }

        /// <summary>Presses OK on every modal dialog the framework opens while the timer runs.</summary>
        internal static void ConfirmDialogs()
        {
            var timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (var f in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToList())
                {
                    if (f.Modal && f.AcceptButton != null) f.AcceptButton.PerformClick();
                }
            };
            timer.Start();
        }
    }
}
