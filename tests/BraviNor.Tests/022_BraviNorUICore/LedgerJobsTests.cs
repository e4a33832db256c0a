/*
 * Covers each ledger type end to end. The theory picks a type by its picker position and fills the
 * picked fields by tapping the field and then the list item. It then types the reference, net and
 * date, and checks the activity row, the single verb request's payload, the drive image and the
 * stored transaction's state. Two facts cover a paid invoice, which posts a separate receipt of
 * the gross, and the Post button, which stays disabled until every required field is filled.
 */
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

        /// <summary>
        /// Gives the screen's one line starting "Button [Post]". Trimming '\r' makes this work with
        /// either line ending, and Single throws if there are none or several.
        /// </summary>
        private static string Post(string screen) => screen.Split('\n').Select(l => l.TrimEnd('\r')).Single(l => l.StartsWith("Button [Post]"));

        /// <summary>
        /// Each row gives the picker position, the expected page, the prefix of its control names,
        /// the picks as Field=Item pairs joined by '|', and the payload Type expected.
        /// </summary>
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

            // Each pick splits into the control suffix and the text of the list item to tap.
            foreach (var pick in picks.Split('|').Select(p => p.Split('=')))
            {
                Assert.Contains("(ListViewPage)", Do($"tap {prefix}{pick[0]}"));
                Assert.Contains($"Entry [{prefix}{pick[0]}] = \"{pick[1]}\"", Do($"tap {pick[1]}"));
            }
            screen = Do($"type {prefix}Reference R-{type}", $"type {prefix}Net 45.60", $"type {prefix}Date 2026-11-30");
            // Only T1 Standard shows a VAT entry, so rows with T9 or no tax code skip the tax
            // amount.
            var taxed = picks.Contains("T1 Standard");
            if (taxed)
            {
                Assert.Contains("\"VAT (T1 Standard)\"", screen);
                screen = Do($"type {prefix}TaxAmt1 9.12");
            }
            Assert.Equal("Button [Post] \"Post\"", Post(screen));

            screen = Do("tap Post");
            Assert.Contains("(ActivityPage)", screen);
            // A taxed row shows the gross: 45.60 + 9.12 = 54.72. Untaxed rows show the net 45.60.
            Assert.Contains($"£{(taxed ? "54.72" : "45.60")} | R-{type} |", screen);
            var request = Assert.Single(Rows(_groupId, "_verbs", "verbRequest"));
            Assert.Equal("posttransaction", (string)request["verb"]);
            var payload = JObject.Parse((string)request["payload"]);
            Assert.Equal(postedType, (string)payload["Type"]);
            Assert.Equal($"R-{type}", (string)payload["Reference"]);
            // The payload keeps the net amount apart from the tax amounts.
            Assert.Equal(45.6, (double)payload["NetAmount"]);
            if (taxed)
                Assert.Equal(9.12, (double)payload["TaxAmounts"][0]["Amount"]);
            // Images are searched for in every folder under the root. Exactly one must exist,
            // named ending with the reference.
            Assert.EndsWith($" R-{type}.jpg", Assert.Single(Directory.GetFiles(DrivePath(_groupId, "sageArtefacts"), "*.jpg", SearchOption.AllDirectories)));
            // Reads the app's own transaction store through DependencyService, blocking on Result.
            var posted = Assert.Single(DependencyService.Get<ITransactionService>().GetAllTransactionsAsync().Result);
            Assert.Equal(TransactionState.Uploaded, posted.State);
            Assert.Contains($"DatePicker [{prefix}Date] = 2026-11-30 (disabled)", Do("tap ActivityList 1"));
        }

        [Fact]
        public void PaidInvoice_NeedsItsBankAccount_AndPostsThePaymentOfTheGross()
        {
            LedgerPage(3);
            Do("tap CustomerInvoiceCustomer", "tap ACME Acme Stores", "tap CustomerInvoiceNominal", "tap 4000 Sales", "tap CustomerInvoiceTaxCode", "tap T1 Standard");
            var screen = Do("type CustomerInvoiceReference R-3", "type CustomerInvoiceNet 45.60", "type CustomerInvoiceTaxAmt1 9.12");
            Assert.Equal("Button [Post] \"Post\"", Post(screen));
            // Ticking Paid disables Post until a bank account is picked.
            Assert.Equal("Button [Post] \"Post\" (disabled)", Post(Do("tap CustomerInvoicePaid")));
            Assert.Equal("Button [Post] \"Post\"", Post(Do("tap CustomerInvoiceBankAccount", "tap 1200 Current account")));

            Do("tap Post");
            // A paid invoice adds a SalesReceipt request whose NetAmount is the gross, 45.60 +
            // 9.12 = 54.72.
            var payment = Rows(_groupId, "_verbs", "verbRequest").Select(r => JObject.Parse((string)r["payload"])).Single(p => (string)p["Type"] == "SalesReceipt");
            Assert.Equal(54.72, (double)payment["NetAmount"]);
        }

        [Fact]
        public void LedgerTransaction_MissingARequiredField_CannotBePosted()
        {
            LedgerPage(1);
            Do("tap ExpenseBankAccount", "tap 1230 Petty cash");
            var screen = Do("type ExpenseNet 10");
            Assert.Contains("Entry [ExpenseNominal] = \"\"", screen);
            Assert.Equal("Button [Post] \"Post\" (disabled)", Post(screen));
            // Tapping a disabled button gives an error line rather than posting.
            Assert.Contains("error: 'Post' is disabled", Do("tap Post"));

            // After the nominal is picked, Post is still disabled. Only the reference enables it,
            // so the reference is required too.
            Assert.Equal("Button [Post] \"Post\" (disabled)", Post(Do("tap ExpenseNominal", "tap 7400 Travel")));
            Assert.Equal("Button [Post] \"Post\"", Post(Do("type ExpenseReference R-1")));
            // Nothing was posted, so no request rows exist.
            Assert.Empty(Rows(_groupId, "_verbs", "verbRequest"));
        }
    }
}
