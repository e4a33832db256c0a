using System.IO;
using System.Linq;
using BraviNor.Core.Interfaces;
using BraviNor.Model.Transaction;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xunit;
using Xunit.Abstractions;

namespace BraviNor.Tests.Part022
{
    /// <summary>
    /// The six ledger transactions, each from the camera: the type chosen on the transactions page, its fields
    /// filled through the list pickers and the entries, and posted to the company's verbs workbook and drive.
    /// </summary>
    public class LedgerJobsTests : AppTest
    {
        private const string Company = "Harbour Books Ltd";

        private readonly string _groupId;

        public LedgerJobsTests(ITestOutputHelper log) : base(log)
        {
            _groupId = AddCompany(Company);
        }

        /// <summary>From the camera to the ledger page of the type at the picker's position.</summary>
        private string LedgerPage(int type)
        {
            SignedInWithCompany();
            return Do("tap CameraTakePhoto", "tap CameraConfirm", $"pick TransactionSelectionPicker {type}", "tap ToolbarNext");
        }

        private static string Post(string screen) => screen.Split('\n').Select(l => l.TrimEnd('\r')).Single(l => l.StartsWith("Button [Post]"));

        [Theory]
        [InlineData(1, "PaymentPage", "Expense", "Supplier=OFF Office Supplies|BankAccount=1230 Petty cash|Nominal=7400 Travel|TaxCode=T1 Standard", "CashPayment")]
        [InlineData(2, "ReceiptPage", "Income", "BankAccount=1200 Current account|Nominal=4000 Sales|Department=N North|Project=P1 Refit", "BankReceipt")]
        [InlineData(3, "SalesInvoiceSRAPage", "CustomerInvoice", "Customer=ACME Acme Stores|Nominal=4000 Sales|TaxCode=T1 Standard", "SalesInvoice")]
        [InlineData(4, "SalesReceiptPage", "CustomerReceipt", "Customer=ACME Acme Stores|BankAccount=1200 Current account|Project=P1 Refit", "SalesReceipt")]
        [InlineData(5, "PurchaseInvoicePPAPage", "SupplierInvoice", "Supplier=OFF Office Supplies|Nominal=7400 Travel|Department=N North", "PurchaseInvoice")]
        [InlineData(6, "PurchasePaymentPage", "SupplierPayment", "Supplier=OFF Office Supplies|BankAccount=1230 Petty cash|TaxCode=T9 Non-vatable", "PurchasePayment")]
        public void LedgerTransaction_FilledThroughThePickers_IsPostedWithItsImage(int type, string page, string prefix, string picks, string postedType)
        {
            var screen = LedgerPage(type);
            Assert.Contains($"({page})", screen);
            Assert.Contains($"[{prefix}Company] \"{Company}\"", screen);
            Assert.Contains("Image (image)", screen);

            foreach (var pick in picks.Split('|').Select(p => p.Split('=')))
            {
                Assert.Contains("(ListViewPage)", Do($"tap {prefix}{pick[0]}"));
                Assert.Contains($"Entry [{prefix}{pick[0]}] = \"{pick[1]}\"", Do($"tap {pick[1]}"));
            }
            screen = Do($"type {prefix}Reference R-{type}", $"type {prefix}Net 10");
            var taxed = picks.Contains("T1 Standard");
            if (taxed)
            {
                Assert.Contains("\"VAT (T1 Standard)\"", screen);
                screen = Do($"type {prefix}TaxAmt1 2");
            }
            Assert.Equal("Button [Post] \"Post\"", Post(screen));

            screen = Do("tap Post");
            Assert.Contains("(ActivityPage)", screen);
            Assert.Contains($"£{(taxed ? "12.00" : "10.00")} | R-{type} |", screen);
            var request = Assert.Single(Rows(_groupId, "_verbs", "verbRequest"));
            Assert.Equal("posttransaction", (string)request["verb"]);
            var payload = JObject.Parse((string)request["payload"]);
            Assert.Equal(postedType, (string)payload["Type"]);
            Assert.Equal($"R-{type}", (string)payload["Reference"]);
            Assert.Equal(10f, (float)payload["NetAmount"]);
            Assert.EndsWith($" R-{type}.jpg", Assert.Single(Directory.GetFiles(DrivePath(_groupId, "sageArtefacts"), "*.jpg", SearchOption.AllDirectories)));
            var posted = Assert.Single(DependencyService.Get<ITransactionService>().GetAllTransactionsAsync().Result);
            Assert.Equal(TransactionState.Uploaded, posted.State);
        }

        [Fact]
        public void LedgerTransaction_MissingARequiredField_CannotBePosted()
        {
            LedgerPage(1);
            Do("tap ExpenseBankAccount", "tap 1230 Petty cash");
            var screen = Do("type ExpenseNet 10");
            Assert.Contains("Entry [ExpenseNominal] = \"\"", screen);
            Assert.Equal("Button [Post] \"Post\" (disabled)", Post(screen));
            Assert.Contains("error: 'Post' is disabled", Do("tap Post"));

            Assert.Equal("Button [Post] \"Post\"", Post(Do("tap ExpenseNominal", "tap 7400 Travel")));
            Assert.Empty(Rows(_groupId, "_verbs", "verbRequest"));
        }
    }
}
