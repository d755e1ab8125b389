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

        static Client()
        {
            B1Connector.ClientConnectionString = ConnectionString;
            ConfirmDialogs();
            B1Connector.GetB1Connector();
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
