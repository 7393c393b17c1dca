/*
 * Tests the bowling score page end to end. Each instance points local application data and
 * external storage into a new temporary folder, fixes the culture, captures console output and
 * starts the app through the host. Tests then fill entries and pickers and tap buttons through
 * three helpers. Assertions read labels, the results CSV, the Downloads copy and the captured
 * text. Tests must run one at a time because the constructor changes environment variables, the
 * culture and Console.Out for the whole process; Dispose restores the culture and console before
 * deleting the folder.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using CyviBex;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CyviBex.Tests
{
    /// <summary>
    /// Each test starts the app as the host does, in fresh folders for local application data and
    /// external storage, and uses the page as a user does: by its entries' names and its buttons'
    /// texts. What the page and the host print (the game type, the alerts) is captured.
    /// </summary>
    public class MainPageTests : IDisposable
    {
        /// <summary>
        /// A GUID makes the folder unique per test instance, so no test sees another's files.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "CyviBex.Tests." + Guid.NewGuid().ToString("N"));
        readonly string resultsPath;
        readonly StringWriter output = new StringWriter();
        /// <summary>
        /// Kept so Dispose can restore the console after output has captured it.
        /// </summary>
        readonly TextWriter consoleOut = Console.Out;
        readonly CultureInfo culture = CultureInfo.CurrentCulture;
        readonly Window window;
        readonly MainPage page;

        public MainPageTests()
        {
            // On Linux, .NET takes LocalApplicationData from XDG_DATA_HOME, so this must be set
            // before Start creates that folder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(folder, "data"));
            // The stub's ExternalStorageDirectory reads this, so exports land under
            // folder/sdcard/Download.
            Environment.SetEnvironmentVariable("EXTERNAL_STORAGE", Path.Combine(folder, "sdcard"));
            resultsPath = Path.Combine(folder, "data", "bowling_results.csv");
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            // Redirected before Start so that the host's alert lines and any page logging are
            // captured.
            Console.SetOut(output);
            window = Host.Program.Start();
            page = (MainPage)window.Page;
            // A fixed date lets the expected texts contain 31/01/2026.
            page.FindByName<DatePicker>("DatePickerEntry").Date = new DateTime(2026, 1, 31);
        }

        public void Dispose()
        {
            Console.SetOut(consoleOut);
            CultureInfo.CurrentCulture = culture;
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// An unknown game type gives IndexOf -1, which leaves the picker with no selection.
        /// </summary>
        void Calculate(string name, string today, string lastWeek, string gameType)
        {
            page.FindByName<Entry>("PlayerNameEntry").Text = name;
            page.FindByName<Entry>("ScoreEntryToday").Text = today;
            page.FindByName<Entry>("ScoreEntryLastWeek").Text = lastWeek;
            Picker picker = page.FindByName<Picker>("GameTypePicker");
            picker.SelectedIndex = picker.Items.IndexOf(gameType);
            Tap("Calculate Score Difference");
        }

        /// <summary>
        /// Single fails the test if no button, or more than one, has this text.
        /// </summary>
        void Tap(string text)
        {
            ((IVisualTreeElement)page).GetVisualTreeDescendants().OfType<Button>().Single(b => b.Text == text).SendClicked();
        }

        /// <summary>
        /// Looks the label up by its x:Name; an unknown name gives null, and reading Text then
        /// throws.
        /// </summary>
        string Label(string name)
        {
            return page.FindByName<Label>(name).Text;
        }

        [Fact]
        public void StartShowsMainPageWithStylesAndGameTypes()
        {
            Assert.IsType<MainPage>(window.Page);
            Label[] labels = ((IVisualTreeElement)page).GetVisualTreeDescendants().OfType<Label>().ToArray();
            // Single also asserts that exactly one dictionary is merged into the app's resources.
            ResourceDictionary styles = Application.Current.Resources.MergedDictionaries.Single();
            Assert.Same(styles["Headline"], labels[0].Style);
            Assert.Same(styles["SubHeadline"], labels[1].Style);
            Assert.Equal(32, labels[0].FontSize);
            Assert.Equal(new[] { "Bowling", "Trikes", "Other" }, page.FindByName<Picker>("GameTypePicker").Items);
        }

        [Fact]
        public void CalculateShowsTheDifferenceAndSavesASixFieldLine()
        {
            // Ann scores 180 - 150 = 30, so the text says more. Bob scores 140 - 150 = -10, so it
            // says less.
            Calculate("Ann", "180", "150", "Trikes");
            Assert.Equal("Hi, Ann, Today, 31/01/2026, You scored 30 more than last week, at Trikes, Well done!", Label("ResultLabel"));
            Calculate("Bob", "140", "150", "Bowling");
            Assert.Equal("Hi, Bob, Today, 31/01/2026, You scored 10 less than last week at Bowling, Keep practicing!", Label("ResultLabel"));
            // Each save appends one line of date, name, today, last week, difference and game
            // type, and the game type keeps a leading space.
            Assert.Equal(new[] { "31/01/2026,Ann,180,150,30, Trikes", "31/01/2026,Bob,140,150,-10, Bowling" }, File.ReadAllLines(resultsPath));
        }

        [Fact]
        public void EqualScoresAreTheSameAsLastWeek()
        {
            // 150 - 150 = 0 gives the same-score message with no difference figure.
            Calculate("Ann", "150", "150", "Other");
            Assert.Equal("Hi, Ann, Today, 31/01/2026, Your score is the same as last week at Other!", Label("ResultLabel"));
        }

        [Theory]
        [InlineData("ten", "150")]
        [InlineData("180", "")]
        public void ScoresThatAreNotWholeNumbersSaveNothing(string today, string lastWeek)
        {
            // Whether the text is a word or empty, the page shows the message and creates no
            // results file.
            Calculate("Ann", today, lastWeek, "Trikes");
            Assert.Equal("Please enter valid numeric scores.", Label("ResultLabel"));
            Assert.False(File.Exists(resultsPath));
        }

        [Fact]
        public void AFailedSaveShowsTheError()
        {
            // A directory at the results path makes writing the file fail, which drives the save
            // error branch.
            Directory.CreateDirectory(resultsPath);
            Calculate("Ann", "180", "150", "Trikes");
            Assert.StartsWith("Error saving result: ", Label("ResultLabel"));
        }

        [Fact]
        public void ClearEmptiesNameScoresAndResultButKeepsDateAndGameType()
        {
            Calculate("Ann", "180", "150", "Trikes");
            Tap("Clear");
            Assert.All(new[] { "PlayerNameEntry", "ScoreEntryToday", "ScoreEntryLastWeek" }, name => Assert.Empty(page.FindByName<Entry>(name).Text));
            Assert.Empty(Label("ResultLabel"));
            // Clear leaves the date and the game type as they were.
            Assert.Equal(new DateTime(2026, 1, 31), page.FindByName<DatePicker>("DatePickerEntry").Date);
            Assert.Equal("Trikes", page.FindByName<Picker>("GameTypePicker").SelectedItem);
        }

        [Fact]
        public void SelectingAGameTypeLogsIt()
        {
            // Index 2 is Other in the order Bowling, Trikes, Other.
            page.FindByName<Picker>("GameTypePicker").SelectedIndex = 2;
            Assert.Contains("Selected Game Type: Other", output.ToString());
        }

        [Fact]
        public void CreateReportListsEachSavedLine()
        {
            Calculate("Ann", "180", "150", "Trikes");
            Calculate("Bob", "140", "150", "Bowling");
            Tap("CreateReport");
            // Report lines are joined by Environment.NewLine and list the game type second, not
            // last as in the file.
            Assert.Equal(
                "Date: 31/01/2026, Gametype: Trikes, Player: Ann, Today's Score: 180, Last Week's Score: 150, Difference: 30" + Environment.NewLine +
                "Date: 31/01/2026, Gametype: Bowling, Player: Bob, Today's Score: 140, Last Week's Score: 150, Difference: -10",
                Label("ReportLabel"));
        }

        [Fact]
        public void CreateReportSkipsLinesWithoutSixFieldsAndTrimsTheGameType()
        {
            // The padded "  Other  " is trimmed and the blank line is skipped. The third line
            // splits into seven fields (01/02/2026, Bo, " Jr", 1, 2, -1, " Other"), so it is
            // dropped.
            File.WriteAllText(resultsPath, "01/02/2026,Ann,1,2,-1,  Other  \n\n01/02/2026,Bo, Jr,1,2,-1, Other\n");
            Tap("CreateReport");
            Assert.Equal("Date: 01/02/2026, Gametype: Other, Player: Ann, Today's Score: 1, Last Week's Score: 2, Difference: -1", Label("ReportLabel"));
        }

        [Fact]
        public void ExportCopiesTheFileToDownloadsAndAlerts()
        {
            Calculate("Ann", "180", "150", "Trikes");
            Tap("Export Report");
            // The copy must match the saved file byte for byte.
            Assert.Equal(File.ReadAllText(resultsPath), File.ReadAllText(Path.Combine(folder, "sdcard", "Download", "bowling_results.csv")));
            Assert.Contains("Export Successful: The report has been exported to the Downloads folder. [OK]", output.ToString());
        }

        [Fact]
        public void ExportThatCannotWriteToExternalStorageAlertsTheError()
        {
            // A plain file named sdcard stands where the storage folder should be, so the Download
            // folder cannot be created and the export fails.
            File.WriteAllText(Path.Combine(folder, "sdcard"), string.Empty);
            Calculate("Ann", "180", "150", "Trikes");
            Tap("Export Report");
            Assert.Contains("Export Failed: Error exporting report: ", output.ToString());
        }

        [Fact]
        public void ExportWithAnEmptyResultCopiesNothing()
        {
            Calculate("Ann", "180", "150", "Trikes");
            Tap("Clear");
            // After Clear empties the result, export alerts that no data was entered and writes no
            // copy.
            Tap("Export Report");
            Assert.False(File.Exists(Path.Combine(folder, "sdcard", "Download", "bowling_results.csv")));
            Assert.Contains("Export Failed: No Data is entered. [OK]", output.ToString());
        }

        [Fact]
        public void ClearReportEmptiesTheFile()
        {
            Calculate("Ann", "180", "150", "Trikes");
            Tap("Clear Report");
            Assert.Equal("Report data cleared.", Label("ReportLabel"));
            // The file remains but is empty, and a report built from it shows an empty label
            // rather than the no-data message.
            Assert.Empty(File.ReadAllText(resultsPath));
            Tap("CreateReport");
            Assert.Empty(Label("ReportLabel"));
        }

        [Fact]
        public void WithNoFileReportAndClearReportFindNoData()
        {
            Tap("CreateReport");
            Assert.Equal("No report data found.", Label("ReportLabel"));
            // Resetting the label shows that Clear Report writes the no-data message itself,
            // rather than the text remaining from CreateReport.
            page.FindByName<Label>("ReportLabel").Text = string.Empty;
            Tap("Clear Report");
            Assert.Equal("No report data found.", Label("ReportLabel"));
        }
    }
}
