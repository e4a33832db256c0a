/*
 * Tests drive the app's own pages by text commands, from sign-in and passcode handling through
 * capture, activity filtering and transaction pages. Each test signs in and then enters a passcode
 * twice, once to set it and once to confirm it. After that it captures a photo for the single
 * company added by the constructor and checks the screen text and the secure store. A theory
 * checks that NavigationHelper gives a page name for each transaction type and that the name
 * matches a real view type.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AppHost;
using BraviNor.DataAccess;
using BraviNor.Model.Transaction;
using BraviNor.Tests.Part018;
using BraviNor.UI.Core.Helpers;
using Xunit;

namespace BraviNor.Tests.Part022
{
    /// <summary>
    /// The app's jobs through its own view models and pages: MainApp started by AppHost's MainActivity on the
    /// Xamarin.Forms platform stand-ins, driven through AppHost's Screen, on a company in a Graph tenant of its own.
    /// Forms, DependencyService and MessagingCenter are process-wide, so these run in the non-parallel collection.
    /// </summary>
    public class UICoreJobsTests : AppTest
    {
        public UICoreJobsTests(Xunit.Abstractions.ITestOutputHelper log) : base(log)
        {
            AddCompany("Acme Ltd");
        }

        /// <summary>
        /// Picks the first and only company, takes a photo and confirms it. The result is the
        /// TransactionsPage screen.
        /// </summary>
        private string Capture() => Do("pick CompanyName 1", "tap CameraTakePhoto", "tap CameraConfirm");

        /// <summary>
        /// Builds a SecureDataRepository directly instead of getting it through DependencyService.
        /// </summary>
        private static string Secure(SecureDataKey key) => new SecureDataRepository().RetrieveValue(key);

        // --- jobs ---

        [Fact]
        public void SignIn_StoresTheEmail_ThenThePasscodeIsCreatedAndConfirmed()
        {
            var screen = SignIn();

            Assert.Contains("(PasscodePage)", screen);
            Assert.Contains("Set a 4-digit passcode", screen);
            Assert.Equal("user@example.com", Secure(SecureDataKey.emailaddress));
            Assert.Contains("Confirm your 4-digit passcode", Passcode("1234"));
            Assert.Contains("1. Acme Ltd", Passcode("1234"));
            Assert.NotNull(Secure(SecureDataKey.passcodehash));
        }

        [Fact]
        public void Passcode_ConfirmationThatDiffers_StartsOver()
        {
            SignIn();
            Passcode("1234");

            // A confirmation that differs raises an alert, and no hash is stored. The first entry
            // is saved only once it has been confirmed.
            Assert.Contains("!! alert", Passcode("5678"));
            var screen = Do("tap OK");
            Assert.Contains("Set a 4-digit passcode", screen);
            Assert.Null(Secure(SecureDataKey.passcodehash));
            Passcode("5678");
            Assert.Contains("(CompanySelectPage)", Passcode("5678"));
        }

        [Fact]
        public void Passcode_AtTheNextStart_OpensWithTheRightEntry_AndLocksOutOnTheFifthWrongOneInARow()
        {
            SignIn();
            Passcode("1234");
            Passcode("1234");
            // Restarts the app and enters four wrong passcodes (attempts 1 to 4), dismissing each
            // alert, so this alone never locks out.
            void FourWrongEntries()
            {
                Assert.Contains("(PasscodePage)", Start());
                for (var attempt = 1; attempt < 5; attempt++)
                {
                    Assert.Contains("!! alert", Passcode("9999"));
                    Assert.Contains("(PasscodePage)", Do("tap OK"));
                }
            }

            FourWrongEntries();
            // The right passcode after four wrong ones still opens the app. A second round of four
            // then needs a fifth wrong entry to lock out, so the count runs only over wrong
            // entries in a row.
            Assert.Contains("(CompanySelectPage)", Passcode("1234"));

            FourWrongEntries();
            Assert.Contains("!! alert", Passcode("9999"));
            Assert.Contains("(SignInPage)", Do("tap OK"));
            Assert.Null(Secure(SecureDataKey.passcodehash));
        }

        [Fact]
        public void TransactionsPage_OffersTheLedgerTypesOfTheCompanysRegion_AndOpensTheChosenTypesPage()
        {
            SignIn();
            Passcode("1234");
            Passcode("1234");

            var screen = Capture();

            Assert.Contains("(TransactionsPage)", screen);
            // Finds the picker's line, skips it and keeps the lines that follow it as long as each
            // begins with a digit, which are its numbered options. The first line that is not
            // numbered ends the list.
            var options = screen.Split('\n').Select(l => l.Trim()).SkipWhile(l => !l.StartsWith("Picker [TransactionSelectionPicker]")).Skip(1)
                .TakeWhile(l => l.Length > 2 && char.IsDigit(l[0])).ToArray();
            Assert.Equal(new[] { "1. Expense", "2. Income", "3. Customer invoice", "4. Customer receipt", "5. Supplier invoice", "6. Supplier payment" }, options);
            // Option 2 is Income, which opens ReceiptPage, the same page the theory below expects
            // for IncomeTransaction.
            Assert.Contains("(ReceiptPage)", Do("pick TransactionSelectionPicker 2", "tap ToolbarNext"));
        }

        [Fact]
        public void Activity_FilterByState_ShowsTheMatchingCaptures_AndRefusesAStartAfterTheEnd()
        {
            SignIn();
            Passcode("1234");
            Passcode("1234");
            Capture();
            // Option 1 is Expense. The form gets the first bank account, the second nominal, a net
            // amount of 12.50 and the reference R1.
            Do("pick TransactionSelectionPicker 1", "tap ToolbarNext", "tap ExpenseBankAccount", "pick ListViewItems 1",
                "tap ExpenseNominal", "pick ListViewItems 2", "type ExpenseNet 12.50", "type ExpenseReference R1");
            var screen = Do("tap Post");
            Assert.Contains("(ActivityPage)", screen);
            Assert.Contains("1. 1200 Current account | Payment - £12.50 | R1", screen);

            // Each pair gives a filter state and whether the R1 capture should appear under it.
            // The new capture shows under Pending and All, but not under Posted or Failed.
            foreach (var (state, shown) in new[] { ("Posted", false), ("Failed", false), ("Pending", true), ("All", true) })
            {
                Assert.Contains("(ActivityFilterPage)", Do("tap ActivityFilter"));
                screen = Do("tap ActivityFilter" + state, "tap ActivityFilterApply");
                Assert.Contains("(ActivityPage)", screen);
                Assert.Equal(shown, screen.Contains("| R1 |"));
            }

            Do("tap ActivityFilter");
            // A start two days ahead and an end two days back each raise an alert, which OK
            // dismisses.
            Assert.Contains("!! alert", Do("type StartDatePicker " + DateTime.Today.AddDays(2).ToString("yyyy-MM-dd")));
            Assert.Contains("!! alert", Do("tap OK", "type EndDatePicker " + DateTime.Today.AddDays(-2).ToString("yyyy-MM-dd")));
            // A range of yesterday only leaves out today's capture.
            Do("tap OK", "type StartDatePicker " + DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"), "type EndDatePicker " + DateTime.Today.AddDays(-1).ToString("yyyy-MM-dd"));
            Assert.DoesNotContain("| R1 |", Do("tap ActivityFilterApply"));

            // A capture in the list opens on its own type's page.
            Assert.Contains("(PaymentPage)", Do("tap ActivityFilter", "tap ActivityFilterAll", "type EndDatePicker " + DateTime.Today.ToString("yyyy-MM-dd"),
                "type StartDatePicker " + DateTime.Today.ToString("yyyy-MM-dd"), "tap ActivityFilterApply", "pick ActivityList 1"));
        }

        /// <summary>
        /// Each row pairs a page-name getter for one transaction type with the page expected for
        /// it. The cast to Func&lt;string&gt; turns each generic method group into a value that can
        /// sit in an object array.
        /// </summary>
        public static IEnumerable<object[]> Paths => new[]
        {
            new object[] { (Func<string>)NavigationHelper.GetNavigationPathForTransaction<ImageOnlyTransaction>, "ImageOnlyPage" },
            new object[] { (Func<string>)NavigationHelper.GetNavigationPathForTransaction<ExpenseTransaction>, "PaymentPage" },
            new object[] { (Func<string>)NavigationHelper.GetNavigationPathForTransaction<IncomeTransaction>, "ReceiptPage" },
            new object[] { (Func<string>)NavigationHelper.GetNavigationPathForTransaction<CustomerReceiptTransaction>, "SalesReceiptPage" },
            new object[] { (Func<string>)NavigationHelper.GetNavigationPathForTransaction<SupplierPaymentTransaction>, "PurchasePaymentPage" },
            new object[] { (Func<string>)NavigationHelper.GetNavigationPathForTransaction<CustomerInvoiceTransaction>, "SalesInvoiceSRAPage" },
            new object[] { (Func<string>)NavigationHelper.GetNavigationPathForTransaction<SupplierInvoiceTransaction>, "PurchaseInvoicePPAPage" },
        };

        [Theory]
        [MemberData(nameof(Paths))]
        public void NavigationHelper_NamesTheRegisteredPageOfEachTransactionType(Func<string> path, string page)
        {
            Assert.Equal(page, path());
            // The name must also resolve to a type in MainApp's assembly under its Views
            // namespace, so a name that matches no page fails here.
            Assert.NotNull(typeof(BraviNor.UI.Core.MainApp).Assembly.GetType("BraviNor.UI.Core.Views." + page));
        }
    }
}
