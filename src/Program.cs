/*
 * Reads query lines from a text file and runs each against an ODBC data source, writing the rows
 * to a CSV file named after the query's fourth space-separated word. Each line gets a fresh
 * Program whose Setconnection must run before ProcessQuery. ProcessQuery loads the reader into
 * myTable and closes the connection, and extract then writes the file only from that in-memory
 * table.
 */
using System;
using System.Data.Odbc;
using System.Data;
using System.Text.RegularExpressions;
using System.IO;
using System.Linq;

namespace GLExtract
{
    class Program
    {
        DataTable myTable = new DataTable();
        OdbcConnection _cn;

        static void Main(string[] args)
        {

            string[] arr = System.IO.File.ReadAllLines(@"C:\QBDumps\TableName.txt");

            foreach (string k in arr)
            {
                // A new instance per line gives each query an empty myTable; reusing one would
                // load every later result into the same table.
                Program abc = new Program();
                abc.Setconnection();
                // For example "SELECT * FROM Account" yields "Account" at index 3, used as the
                // label and file name; a line of fewer than four words throws at arrnew[3].
                string[] arrnew = k.Split(' ');
                Console.WriteLine("Extracting " + arrnew[3] + " Table please wait....");
                abc.ProcessQuery(k);
                abc.extract(arrnew[3]);
            }
        }

        public void Setconnection()
        {
            _cn = new OdbcConnection("DSN=QBDEMO");
            _cn.ConnectionTimeout = 60;

            _cn.Open();
        }

        private void ProcessQuery(string query)
        {
            OdbcCommand cmd = new OdbcCommand(query, _cn);
            OdbcDataReader dr = cmd.ExecuteReader();
            // With no rows the table keeps zero columns, so extract reports no data and writes no
            // file.
            if (dr.HasRows)
            {
                myTable.Load(dr);
            }
            _cn.Close();
        }

        private void extract(string l)
        {
            if (myTable.Columns.Count > 0)
            {
                StreamWriter myBuffer = new StreamWriter(@"c:\QBDumps\" + l + ".csv", false);
                for (int i = 0; i < myTable.Columns.Count; i++)
                {
                    myBuffer.Write(myTable.Columns[i]);
                    Console.WriteLine("[" + i + "]" + myTable.Columns[i]);
                    if (i < myTable.Columns.Count - 1)
                        myBuffer.Write(",");
                }

                foreach (DataRow row in myTable.Rows)
                {
                    // The newline is written before each row, so the file has no trailing newline.
                    myBuffer.Write(myBuffer.NewLine);
                    for (int i = 0; i < myTable.Columns.Count; i++)
                    {
                        // After trimming CR/LF at both ends, the regex removes each LF not
                        // preceded by CR, so "a\nb\r\nc" becomes "ab\r\nc" and the surviving CR
                        // forces quoting below.
                        var col = row[i].ToString().TrimEnd('\r', '\n');
                        col = col.TrimStart('\r', '\n');
                        col = col.TrimEnd('\n');
                        col = col.TrimStart('\n');
                        col = Regex.Replace(col, @"(?<!\r)\n", "", RegexOptions.None);
                        if (!Convert.IsDBNull(row[i].ToString().TrimEnd('\r', '\n')) || !Convert.IsDBNull(row[i].ToString().TrimStart('\r', '\n')))
                        {
                            var columnvalue = col;
                            // Values containing a comma, a quote or a CR are quoted, with embedded
                            // quote characters doubled.
                            if (columnvalue.Contains(",") || columnvalue.Contains("\"") || columnvalue.Contains("\r"))
                            {
                                columnvalue = string.Format("\"{0}\"", col.Replace("\"", "\"\""));
                                myBuffer.Write(columnvalue);
                            }
                            else
                            {
                                myBuffer.Write(col);
                            }
                        }

                        if (i < myTable.Columns.Count - 1)
                            myBuffer.Write(",");
                    }
                }
                Console.WriteLine("Extracting successfull for " + l + " Table ...");
                // Closing flushes the buffered writer; without it the end of the file may be lost.
                myBuffer.Close();
            }
            else
            {
                Console.WriteLine("No data to extract for " + l + "Table ...");
            }
        }
    }
}
