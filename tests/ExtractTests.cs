/*
 * Each test writes newline-separated queries to the fixed query list, runs the GLExtract entry
 * point in a fresh temporary directory, then checks either the CSV written for each query or the
 * console message.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace GLExtract.Tests
{
    // Runs the program's own Main against the QBDEMO stand-in that stubs/qbdemo set up.
    public class ExtractTests
    {
        /// <summary>
        /// Returns everything Main printed, captured by redirecting Console output before the entry
        /// point is invoked with an empty argument array.
        /// </summary>
        static string Run(string dir, string queries)
        {
            Directory.SetCurrentDirectory(dir);
            File.WriteAllText(@"C:\QBDumps\TableName.txt", queries);
            var output = new StringWriter();
            Console.SetOut(output);
            Assembly.Load("GLExtract").EntryPoint.Invoke(null, new object[] { new string[0] });
            return output.ToString();
        }

        [Fact]
        public void ExtractsEachQueryToItsCsv()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            Run(dir, "SELECT * FROM Account\nSELECT * FROM Customer\n");
            // Quoting is expected only for fields holding a comma, quote or line break, with inner
            // quotes doubled; a null Balance gives an empty field and the last row has no trailing
            // newline.
            Assert.Equal("ListID,FullName,AccountType,Balance\n80000001,Checking,Bank,1250.5\n" +
                "80000002,\"Rent, Office\",Expense,300\n80000003,SalesIncome,Income,\n" +
                "80000004,\"Petty \"\"Cash\"\"\r\nDrawer\",Bank,20",
                File.ReadAllText(Path.Combine(dir, @"c:\QBDumps\Account.csv")));
            Assert.Equal("ListID,Name\nC1,Abercrombie\nC2,Baker",
                File.ReadAllText(Path.Combine(dir, @"c:\QBDumps\Customer.csv")));
        }

        [Fact]
        public void QueryWithOdbcEscapeRuns()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            // Only Baker has a five-letter name, so the filtered result holds one row.
            Run(dir, "SELECT * FROM Customer WHERE {fn LENGTH(Name)} = 5\n");
            Assert.Equal("ListID,Name\nC2,Baker", File.ReadAllText(Path.Combine(dir, @"c:\QBDumps\Customer.csv")));
        }

        [Fact]
        public void QueryWithNoRowsWritesNoFile()
        {
            var dir = Directory.CreateTempSubdirectory().FullName;
            Assert.Contains("No data to extract for Vendor", Run(dir, "SELECT * FROM Vendor\n"));
            Assert.False(File.Exists(Path.Combine(dir, @"c:\QBDumps\Vendor.csv")));
        }
    }
}
