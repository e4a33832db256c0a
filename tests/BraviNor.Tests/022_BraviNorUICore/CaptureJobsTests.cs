/*
 * Drives the app through AppTest's Screen and asserts on the text each command gives back. The
 * constructor adds a company and keeps its group id, which locates the verb rows and drive folders
 * the tests read and write. Respond writes the cloud's answer as a verbResponse row matched to the
 * newest request. A later "pull ActivityList" syncs that answer into the activity list.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;
using Xunit.Abstractions;

namespace BraviNor.Tests.Part022
{
    /// <summary>
    /// The capture jobs from the camera on: taking or picking the image, keeping it image-only, and the activity list
    /// of what was posted (search, filter, sync, read-only view, edit and re-post, delete), and refreshing the data.
    /// </summary>
    public class CaptureJobsTests : AppTest
    {
        /// <summary>
        /// Group id of the company added for this test; every Rows, AddRow and DrivePath call is
        /// keyed on it.
        /// </summary>
        private readonly string _group;

        public CaptureJobsTests(ITestOutputHelper log) : base(log)
        {
            _group = AddCompany("Acme Ltd");
        }

        /// <summary>Posts the camera's photo image-only against the first bank account; gives the activity list.</summary>
        private string PostImageOnly()
        {
            SignedInWithCompany();
            return Do("tap CameraTakePhoto", "tap CameraConfirm", "tap ImageOnly", "tap BankAccount", "pick ListViewItems 1", "tap ToolbarNext");
        }

        /// <summary>Posts the camera's photo as an expense of 10 + 2 VAT with the reference R1; gives the activity list.</summary>
        private string PostExpense()
        {
            SignedInWithCompany();
            // Picker position 1 is Expense, which is the first entry the transactions page lists.
            Assert.Contains("(PaymentPage)", Do("tap CameraTakePhoto", "tap CameraConfirm", "pick TransactionSelectionPicker 1", "tap ToolbarNext"));
            return Do("tap ExpenseBankAccount", "pick ListViewItems 1", "tap ExpenseNominal", "pick ListViewItems 1", "type ExpenseNet 10",
                "tap ExpenseTaxCode", "pick ListViewItems 1", "type ExpenseTaxAmt1 2", "type ExpenseReference R1", "tap Post");
        }

        /// <summary>The cloud's answer to the last posted transaction: a verb response row naming its correlation id.</summary>
        private void Respond(string state, string messages = "")
        {
            // Last() takes the newest request, so Respond must follow a post, or Last throws on an
            // empty sequence.
            var request = Rows(_group, "_verbs", "verbRequest").Last();
            var id = (string)JObject.Parse((string)request["payload"])["Id"];
            // The response copies the request's clientId and the Id from its payload, which lets
            // the app match it to the posted transaction. Both timestamps are UTC in the
            // round-trip "o" format.
            AddRow(_group, "_verbs", "verbResponse", Guid.NewGuid().ToString(), DateTime.UtcNow.ToString("o"), DateTime.UtcNow.ToString("o"), "service",
                (string)request["clientId"], "posttransaction", new JObject { ["Id"] = id }.ToString(), "", state, messages);
        }

        [Fact]
        public void Flash_IsToggledOnAndOff()
        {
            // The flash starts disabled and each tap flips it.
            Assert.Contains("Button(Images/disabledFlashIcon) [CameraFlash]", SignedInWithCompany());

            Assert.Contains("Button(Images/enabledFlashIcon) [CameraFlash]", Do("tap CameraFlash"));
            Assert.Contains("Button(Images/disabledFlashIcon) [CameraFlash]", Do("tap CameraFlash"));
        }

        [Fact]
        public void CapturedPhoto_IsShownForConfirmation_AndRejectingItGoesBackToTheCamera()
        {
            SignedInWithCompany();

            Assert.Contains("(CameraConfirmationPage)", Do("tap CameraTakePhoto"));
            Assert.Contains("(CameraPage)", Do("tap CameraDelete"));
        }

        [Fact]
        public void PickedImage_ConfirmedGoesToTheTransactionChoice()
        {
            SignedInWithCompany();
            Assert.Contains("(CameraConfirmationPage)", Do("tap CameraGallery"));

            var screen = Do("tap CameraConfirm");

            Assert.Contains("(TransactionsPage)", screen);
            Assert.Contains("Image (image)", screen);
            Assert.Contains("1. Expense", screen);
            // Next stays disabled right after confirming, before any type is chosen.
            Assert.Contains("Toolbar [ToolbarNext] \"Next\" (disabled)", screen);
        }

        [Fact]
        public void ImageOnly_PostsTheJpegToTheDrive_AndListsItPosted()
        {
            SignedInWithCompany();
            Do("tap CameraTakePhoto", "tap CameraConfirm");
            // Post stays disabled until a bank account is picked.
            Assert.Contains("Toolbar [ToolbarNext] \"Post\" (disabled)", Do("tap ImageOnly"));
            Assert.Contains("Entry [BankAccount] = \"1200 Current account\"", Do("tap BankAccount", "pick ListViewItems 1"));

            var screen = Do("tap ToolbarNext");

            Assert.Contains("(ActivityPage)", screen);
            Assert.Contains("1. 1200 Current account", screen);
            Assert.Contains("Posted on", screen);
            // The image is written under a folder named for the bank account code and ImageOnly.
            // Single requires exactly one file, whose name ends with the code.
            var jpeg = Directory.GetFiles(DrivePath(_group, "sageArtefacts", "bank", "1200", "ImageOnly")).Single();
            Assert.EndsWith(" 1200.jpg", jpeg);
            Assert.Equal(Receipt(), File.ReadAllBytes(jpeg));
        }

        [Fact]
        public void ActivityList_IsSearched()
        {
            PostImageOnly();

            // "petty" matches nothing, and "CURRENT" matches "Current account", so the search
            // ignores case. A blank search lists the entry again.
            Assert.DoesNotContain("1. ", Do("type ActivitySearch petty"));
            Assert.Contains("1. 1200 Current account", Do("type ActivitySearch CURRENT"));
            Assert.Contains("1. 1200 Current account", Do("type ActivitySearch "));
        }

        [Fact]
        public void ActivityList_IsFilteredByState_UntilTheFilterIsCleared()
        {
            PostImageOnly();
            Assert.Contains("(ActivityFilterPage)", Do("tap ActivityFilter"));

            // A just-posted entry is hidden by the Failed and Pending filters and shown by Posted.
            // Clearing the filter brings it back.
            var failed = Do("tap ActivityFilterFailed", "tap ActivityFilterApply");
            Assert.Contains("[ActivityFilterDetail] \"Failed: ", failed);
            Assert.DoesNotContain("1. ", failed);
            Assert.Contains("1. 1200 Current account", Do("tap ActivityFilter", "tap ActivityFilterPosted", "tap ActivityFilterApply"));
            Assert.DoesNotContain("1. ", Do("tap ActivityFilter", "tap ActivityFilterPending", "tap ActivityFilterApply"));
            Assert.Contains("1. 1200 Current account", Do("tap ActivityFilterClear"));
        }

        [Fact]
        public void PullingTheActivityList_SyncsTheCloudsAnswers()
        {
            // "| R1 | " is the reference column of the posted row.
            Assert.Contains("| R1 | ", PostExpense());
            // With no response row yet, syncing leaves the entry pending.
            Assert.Contains("Uploaded, pending processing", Do("pull ActivityList"));

            // A Failure state with a message turns the entry into a failed one after the next
            // pull.
            Respond("Failure", "[{\"message\": \"Account closed\"}]");
            Assert.Contains("Uploaded, processing failed", Do("pull ActivityList"));
        }

        [Fact]
        public void RejectedEntry_OpensReadOnly_AndIsEditedAndPostedAgain()
        {
            PostExpense();
            Respond("Failure", "[{\"message\": \"Account closed\"}]");
            Do("pull ActivityList");

            // A rejected entry first opens read-only, showing the cloud's message, with its fields
            // and Post disabled.
            var readOnly = Do("tap ActivityList 1");
            Assert.Contains("\"Account closed\"", readOnly);
            Assert.Contains("Entry [ExpenseReference] = \"R1\" (disabled)", readOnly);
            Assert.Contains("Button [Post] \"Post\" (disabled)", readOnly);

            // The newline right after the closing quote checks that the line ends there, with no
            // "(disabled)" once Edit is tapped.
            Assert.Contains("Entry [ExpenseReference] = \"R1\"" + Environment.NewLine, Do("tap Edit"));
            var list = Do("type ExpenseReference R2", "tap Post");

            Assert.Contains("| R2 | ", list);
            Assert.Contains("Uploaded, pending processing", list);
            // Posting again adds a second request rather than replacing the first, and the newest
            // request carries the new reference.
            Assert.Equal(2, Rows(_group, "_verbs", "verbRequest").Length);
            Assert.Contains("\"Reference\":\"R2\"", (string)Rows(_group, "_verbs", "verbRequest").Last()["payload"]);
        }

        [Fact]
        public void PostedEntry_IsDeleted()
        {
            PostImageOnly();
            // A posted image-only entry cannot be edited, but it can be deleted.
            Assert.Contains("Button [Edit] \"Edit\" (disabled)", Do("tap ActivityList 1"));

            var list = Do("tap Delete");

            Assert.Contains("(ActivityPage)", list);
            Assert.DoesNotContain("1. ", list);
        }

        [Fact]
        public void RefreshingTheData_BringsInNewReferenceRecords()
        {
            SignedInWithCompany();
            // Menu position 3 opens the refresh page.
            Assert.Contains("(RefreshDataPage)", Do("tap BurgerMenuButton", "pick MenuList 3"));
            // The customer is added after the app has loaded its data, so it shows in the picker
            // only after the refresh.
            AddRow(_group, "customer", "customer", "cus-9", "ZED", "Zed Garden Centre", "GBP", "true");

            Do("tap RefreshDataButton", "back");

            Assert.Contains("ZED Zed Garden Centre", Do("tap CameraTakePhoto", "tap CameraConfirm", "tap ImageOnly", "tap Customer"));
        }
    }
}
