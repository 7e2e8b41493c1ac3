/*
 * String and path helpers, a certificate table builder and a nested registry editor for desktop
 * file handling. The string helpers scan text character by character from either end to find dots,
 * directory separators or search keys, and return "" rather than null when nothing is found.
 * GetCertTable builds a six-column DataTable whose column order the DataTableColumn enum mirrors,
 * so the two must change together. RegistryEdit writes or deletes keys under HKEY_CLASSES_ROOT to
 * tie an extension to this program, its icon and context-menu commands. On an exception it returns
 * false and shows a message box in the language picked by Vars.Sys.LangIndex.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Data;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Drawing;

namespace DralaDor
{
    /// <summary>
    /// Holds static helpers only and keeps no state of its own; the registry methods in the nested
    /// class read Vars.Sys for the program path and the message language.
    /// </summary>
    public class Utils
    {
        /// <summary>
        /// Декодира Subject на сертификат
        /// </summary>
        /// <param name="X509SubjectName"></param>
        /// <returns></returns>
        public static string DecodeX509SubjectName(string X509SubjectName)
        {
            // Null and empty input both give "", so callers never get null back.
            if (string.IsNullOrEmpty(X509SubjectName))
                return "";
            else
            {
                StringBuilder sbX509SubjectName = new StringBuilder(X509SubjectName);

                sbX509SubjectName.Replace("2.5.4.42", "givenName");
                sbX509SubjectName.Replace("2.5.4.4", "sirname");
                sbX509SubjectName.Replace("2.5.4.5", "serialNumber");
                sbX509SubjectName.Replace("2.5.4.97", "organizationIdentifier");

                // The finally block runs after ToString has produced the return value, so clearing
                // the builder does not affect the returned string.
                try
                {
                    return sbX509SubjectName.ToString();
                }
                finally
                {
                    sbX509SubjectName = null;
                }
            }
        }

        /// <summary>
        /// Връща файловото разширение, ако е "", подаденият файл, няма разширение
        /// </summary>
        /// <param name="CompleteFimeName"></param>
        /// <returns></returns>
        public static string GetFileExtensionFromName(ref string CompleteFimeName)
        {
            if (CompleteFimeName == null)
                return "";

            // Names shorter than three characters are treated as having no extension without any
            // search, so "a.b" is the shortest name that can yield one.
            if (CompleteFimeName.Length < 3) //Името е позорно малко. Нямаме разширение в него.
                return "";

            StringBuilder sbTmp = new StringBuilder("");
            int Num = CompleteFimeName.Length - 1;
            int FileExtPos = 0;
            // Scans backwards so that the last dot wins: "doc.tar.gz" finds the dot at index 7.
            for (int N = Num; N >= 0; N--)
            {
                if (CompleteFimeName.Substring(N, 1) == ".")
                {
                    FileExtPos = N;
                    break;
                }
            }

            // The returned extension keeps its dot, so "doc.tar.gz" gives ".gz". A dot only at
            // index 0, as in ".cfg", leaves FileExtPos at 0 and counts as no extension.
            if (FileExtPos > 0)
                return CompleteFimeName.Substring(FileExtPos, CompleteFimeName.Length - FileExtPos);
            else
                return "";
        }

		/// <summary>
		/// Връща името на файла без разширението, ако няма разширение връща ""
		/// </summary>
		/// <param name="CompleteFileName"></param>
		/// <returns></returns>
		public static string GetFileWithoutExtension(ref string CompleteFileName)
        {
            if (CompleteFileName == null)
                return "";

            if (CompleteFileName == "")
                return "";

            string sOutput = "";

            // Намираме къде е разширението
            int Num = CompleteFileName.Length - 1;
            int FileExtPos = 0;
            // The same backward search for the last dot as in GetFileExtensionFromName, so both
            // helpers split a name at the same place.
            for (int N = Num; N>=0; N--)
            {
                if (CompleteFileName.Substring(N, 1) == ".")
                {
                    FileExtPos = N;
                    break;
                }
            }

            // Without a dot past index 0 the result stays "", not the input name: "report.pdf"
            // gives "report", but "README" gives "".
            if (FileExtPos > 0)
                sOutput = CompleteFileName.Substring(0, FileExtPos);
            
            return sOutput;
        }
        
        /// <summary>
        /// Връща само име и разширение без пътя
        /// </summary>
        /// <param name="FileAndPathName"></param>
        /// <returns></returns>
        public static string GetFileNameFromPath(string FileAndPathName)
        {
            int PathLen = FileAndPathName.Length - 1;
            System.Text.StringBuilder sbFileName = new System.Text.StringBuilder();

            // Only the platform's separator counts (a backslash on Windows). A string without one
            // is returned whole, and a trailing separator gives "".
            for (int I = PathLen; I >= 0; I--)
            {
                // For example, "C:\dir\a.txt" stops at the separator before "a.txt".
                if (FileAndPathName[I] == Path.DirectorySeparatorChar)
                {
                    break;
                }

                // Each character is inserted at the front, so the name builds up right to left in
                // its proper order.
                sbFileName.Insert(0, FileAndPathName.Substring(I, 1));
                
            }

            return sbFileName.ToString();            
        }

        /// <summary>
        /// проверява дали FileName е PKCS7 и ако е го връща без разширението p7m или p7s
        /// </summary>
        /// <param name="FileName"></param>
        /// <returns></returns>
        public static string GetFileWithoutPkcsExtension(string FileName)
        {
            string fWithoutExt = "";

            // The length must exceed four, so a bare ".p7s" is rejected. The suffix is lower-cased
            // first, so ".P7M" also matches.
            if (FileName.Length > 4)
            {
                if (FileName.Substring(FileName.Length - 4, 4).ToLower() == ".p7s" ||
                    FileName.Substring(FileName.Length - 4, 4).ToLower() == ".p7m")
                {
                    // Only the last four characters are cut: "contract.pdf.p7s" gives
                    // "contract.pdf". Any other name gives "", not the input.
                    fWithoutExt = FileName.Substring(0, FileName.Length - 4);
                }
            }           

            return fWithoutExt;
        }

        /// <summary>
        /// Извлича стойността между директиви
        /// </summary>
        /// <param name="valueForSearch">Стойността  за для търсене</param>
        /// <param name="fileData">тектста за търсене</param>
        /// <param name="endOfValue">Към коя стойност да се търси</param>
        /// <returns></returns>
        public static string GetValueFromString(string valueForSearch, ref string fileData, string endOfValue)
        {
            // Returns the text after the first occurrence of valueForSearch, up to the first
            // endOfValue or to the end of the data. For example, key "Name=" in "Name=abc;x" with
            // ";" gives "abc". An empty key matches at position 0.
            string output = "";
            int cnt1, cnt2, n3;
            int Lenght1 = valueForSearch.Length;
            int Lenght2 = fileData.Length;

            bool sStop = false;

            for (cnt1 = 0; cnt1 < Lenght2; cnt1++)
            {
                n3 = cnt1 + Lenght1;
                // Stops once too little text remains to hold the key, or once a value has been
                // taken.
                if (Lenght2 < n3 || sStop)
                    break;

                // The terminator is later compared with one character at a time, so only a
                // one-character endOfValue can end a value early. A longer one lets the value run
                // to the end of the data.
                if (fileData.Substring(cnt1, Lenght1) == valueForSearch)
                {
                    // Moves the index past the key so the inner loop starts at the first character
                    // of the value. A key at the very end leaves the inner loop empty, and the
                    // result is "".
                    cnt1 = cnt1 + Lenght1;

                    for (cnt2 = cnt1; cnt2 < Lenght2; cnt2++)
                    {
                        // When the last character is reached and it is not the terminator,
                        // everything from the value start to the end of the data is returned.
                        if (cnt2 + 1 == Lenght2 && fileData.Substring(cnt2, 1) != endOfValue)
                        {
                            output = fileData.Substring(cnt1, Lenght2 - cnt1);
                            sStop = true;
                            break;
                        }

                        // A terminator right after the key gives "": "Name=;" yields an empty
                        // value. A terminator as the last character is handled here too, so
                        // "Name=abc;" gives "abc".
                        if (fileData.Substring(cnt2, 1) == endOfValue)
                        {
                            output = fileData.Substring(cnt1, cnt2 - cnt1);
                            sStop = true;
                            break;
                        }
                    }
                }
            }

            valueForSearch = null;
            return output;
        }


        /// <summary>
        /// Връща true ако търсеният текст е намерен
        /// </summary>
        /// <param name="WordForSearch"></param>
        /// <param name="textForAcross"></param>
        /// <param name="positionTextFound">Показва къде е намерен търсения низ</param>
        /// <returns></returns>
        public static bool SerchInText(string WordForSearch, ref string textForAcross, ref int positionTextFound)
        {
            // Finds only the first occurrence, compared case-sensitively: "ca" in "abcabc" sets
            // positionTextFound to 2.
            bool isExists = false;
            int n1, N;

            n1 = textForAcross.Length;
            
            for (N = 0; N < n1; N++)
            {
                // Stops once the remaining text is shorter than the word. An empty text never
                // enters the loop and returns false.
                if (n1 < N + WordForSearch.Length)
                    break;

                if (textForAcross.Substring(N, WordForSearch.Length) == WordForSearch)
                {
                    // The position is written only on success, so after a false result the
                    // caller's variable keeps its old value.
                    positionTextFound = N;
                    isExists = true;
                    break;
                }               
            }
            return isExists;
        }

        /// <summary>
        /// Връща директорията без името на файла
        /// </summary>
        /// <param name="PathAndFileName"></param>
        /// <returns></returns>
        public static string GetPathNoFileName(string PathAndFileName)
        {
            int N = PathAndFileName.Length;
            string sWorkPath = "";
            for (int cnt1 = N - 1; cnt1 >= 0; cnt1--)
            {
                // Only the platform's directory separator is recognised, searched from the end.
                if (PathAndFileName[cnt1] == Path.DirectorySeparatorChar)
                {
                    // The separator is kept: "C:\dir\a.txt" gives "C:\dir\". A string without one
                    // gives "".
                    sWorkPath = PathAndFileName.Substring(0, cnt1 + 1);
                    break;
                }
            }
            return sWorkPath;
        }

        /// <summary>
        /// Връща скрипт, в зависимост от това, какъв разделител се иска - \n или &lt;br&gt; или друг
        /// </summary>
        /// <param name="byteArray"></param>
        /// <param name="HexDivider"></param>
        /// <returns></returns>
        public static string ConvertBytesToHex(ref byte[] byteArray, string HexDivider)
        {
            StringBuilder sbOut = new StringBuilder();

            // Null and empty arrays both give "".
            if (byteArray == null)
                return sbOut.ToString();

            int HexByteArrayLength = byteArray.Length;

            if (HexByteArrayLength == 0)
                return sbOut.ToString();

            for (int N = 0; N < HexByteArrayLength; N++)
            {
                // Each byte becomes two uppercase hex digits followed by the divider, including
                // after the last byte: {0x0A, 0xFF} with " " gives "0A FF ".
                sbOut.Append(byteArray[N].ToString("X2") + HexDivider);
            }

            return sbOut.ToString();

        }

        /// <summary>
        /// Индекси на колоните в таблицата, която GetCertTable създава
        /// </summary>
        public enum DataTableColumn
        {
            /// <summary>
            /// Values equal each column's position in the order GetCertTable adds them:
            /// CertNumInStore 0, CertCN 1, CertSN 2, CertDN 3, ValidatePeriod 4, CertIssuer 5.
            /// </summary>
            Id = 0,
            DisplayName = 1,
            SerialNumber = 2,
            Subject = 3,
            ValidFromTo = 4,
            Issuer = 5
        };

        /// <summary>
        /// Създава нова празна таблица за сертификати с нужните колони
        /// </summary>
        /// <param name="CertTable">Таблицата, която се създава наново</param>
        public static void GetCertTable(ref DataTable CertTable)
        {
            // The caller's table is disposed and the ref variable replaced, so any rows it held
            // are gone after the call.
            if (CertTable != null)
                CertTable.Dispose();
            
            CertTable = null;
                        
            CertTable = new DataTable("Certificates");
                        
            //Създаваме колони
            DataColumn DataCol;

            // Columns are added in the order the DataTableColumn enum indexes. Only the first is
            // typed Int32; the other five hold strings.
            DataCol = new DataColumn("CertNumInStore");
            DataCol.DataType = System.Type.GetType("System.Int32");
            CertTable.Columns.Add(DataCol);
            DataCol.Dispose();
            DataCol = null;

            DataCol = new DataColumn("CertCN");
            DataCol.DataType = System.Type.GetType("System.String");
            CertTable.Columns.Add(DataCol);
            DataCol.Dispose();
            DataCol = null;

            DataCol = new DataColumn("CertSN");
            DataCol.DataType = System.Type.GetType("System.String");
            CertTable.Columns.Add(DataCol);
            DataCol.Dispose();
            DataCol = null;

            DataCol = new DataColumn("CertDN");
            DataCol.DataType = System.Type.GetType("System.String");
            CertTable.Columns.Add(DataCol);
            DataCol.Dispose();
            DataCol = null;

            DataCol = new DataColumn("ValidatePeriod");
            DataCol.DataType = System.Type.GetType("System.String");
            CertTable.Columns.Add(DataCol);
            DataCol.Dispose();
            DataCol = null;

            DataCol = new DataColumn("CertIssuer");
            DataCol.DataType = System.Type.GetType("System.String");
            CertTable.Columns.Add(DataCol);
            DataCol.Dispose();
            DataCol = null;
        }


        /// <summary>
        /// Each method catches every exception, returns false, and shows a message only for
        /// LangIndex 0 (Bulgarian) or 1 (English); other values fail silently.
        /// </summary>
        public class RegistryEdit
        {
            /// <summary>
            /// Асоциира файлово разширение с програмата и иконата ѝ
            /// </summary>
            /// <param name="FileExtension"></param>
            /// <param name="identifier"></param>
            /// <param name="identifierDecription"></param>
            /// <param name="ApplicationPathAndName"></param>
            /// <param name="Icon"></param>
            /// <returns></returns>
            public static bool Associate_File(string FileExtension, string identifier, string identifierDecription, 
                string ApplicationPathAndName, string Icon)
            {
                bool Result = true;
                Microsoft.Win32.RegistryKey key = null;

                // Quoting keeps a program path that contains spaces as one argument in the shell
                // command line.
                ApplicationPathAndName =  "\"" + ApplicationPathAndName + "\"";
                try
                {
                    // The extension key's default value points to the identifier key, which holds
                    // the description, the icon and the open command.
                    key = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(FileExtension);
                    key.SetValue("", identifier);
                    key.Close();

                    key = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(identifier);
                    key.SetValue("", identifierDecription);
                    using (Microsoft.Win32.RegistryKey subKey = key.CreateSubKey("DefaultIcon"))
                        subKey.SetValue("", Vars.Sys.ProgPath + Icon);
                    using (Microsoft.Win32.RegistryKey subKey = key.CreateSubKey(@"shell\open\command"))
                        subKey.SetValue("", ApplicationPathAndName + " \"%1\"");
                    key.Close();

                    key = null;
                }
                catch (Exception ex)
                {
                    Result = false; // - Записът не стана
                    switch (Vars.Sys.LangIndex)
                    {
                        case 0:
                            MessageBox.Show("Грешка при асоциирането на файловете:\n" + ex.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Error);    
                            break;
                        case 1:
                            MessageBox.Show("File association error:\n" + ex.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Error);    
                            break;
                    }
                    
                }
                finally
                {
                    // Closes a key left open when an exception interrupted the writes; on success
                    // key is already null.
                    if (key != null)
                        key.Close();
                    ApplicationPathAndName = null;
                    FileExtension = null;
                    identifier = null;
                    key = null;
                    Icon = null;
                    
                }
                return Result;
            }

            /// <summary>
            /// Добавя команда към контекстното меню
            /// </summary>
            /// <param name="FileExtension"></param>
            /// <param name="MenuValue"></param>
            /// <param name="ApplicationPathAndName"></param>
            /// <param name="AdditionalCommands"></param>
            /// <returns></returns>
            public static bool ContextMnuAdd(string FileExtension, string MenuValue, string ApplicationPathAndName, 
                string AdditionalCommands = null)
            {
                bool Result = true;
                // Quoted for the same reason as in Associate_File: a path with spaces stays one
                // argument.
                ApplicationPathAndName = "\"" + ApplicationPathAndName + "\"";

                Microsoft.Win32.RegistryKey key = null;
                try
                {
                    // MenuValue becomes the verb key name under the extension's shell key, and all
                    // missing intermediate keys are created.
                    key = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(FileExtension + @"\shell\" + MenuValue + @"\command");

                    // Extra arguments go after the quoted file argument, so "/sign" gives "\"app\"
                    // \"%1\" /sign".
                    if (AdditionalCommands == null)
                        key.SetValue("", ApplicationPathAndName + " \"%1\"");
                    else
                        key.SetValue("", ApplicationPathAndName + " \"%1\" " + AdditionalCommands);

                    key.Close();
                    // Nulled after closing so that the finally block does not close the key again.
                    key = null;

                }
                catch (Exception ex)
                {
                    Result = false; // - Записът не стана
                    switch (Vars.Sys.LangIndex)
                    {
                        case 0:
                            MessageBox.Show("Грешка при регистриране на програмата в контекстото меню:\n" + ex.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Error);    
                            break;
                        case 1:
                            MessageBox.Show("Context menu registration error:\n" + ex.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Error);    
                            break;
                    }
                    
                }
                finally
                {
                    if (key != null)
                        key.Close();
                    ApplicationPathAndName = null;
                    AdditionalCommands = null;
                    MenuValue = null;
                }
                return Result;
            }

            /// <summary>
            /// Записва по подразбиране асоциацията към файл
            /// </summary>
            /// <param name="FileExtension">разширение</param>
            /// <param name="identifier">стойността по подразбиране</param>
            /// <returns></returns>
            public static bool SetExtDefaultValue(string FileExtension, string identifier)
            {
                bool Result = true;
                Microsoft.Win32.RegistryKey key = null;
                try
                {
                    // Writes only the extension's default value and leaves the identifier key and
                    // its subkeys untouched.
                    key = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(FileExtension);
                    key.SetValue("", identifier);
                    key.Close();

                }
                catch (Exception ex)
                {
                    Result = false; // - Записът не стана
                    switch (Vars.Sys.LangIndex)
                    {
                        case 0:
                            MessageBox.Show("Грешка при асоциирането на файловете:\n" + ex.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Error);    
                            break;
                        case 1:
                            MessageBox.Show("File association error:\n" + ex.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Error);    
                            break;
                    }
                    
                }                
                finally
                {
                    if (key != null)
                        key.Close();
                    FileExtension = null;
                    identifier = null;
                    key = null;
                }
                return Result;
            }

            /// <summary>
            /// Изтрива ключа от регистъра заедно с подключовете му
            /// </summary>
            /// <param name="RegKeyFileIdentifier"></param>
            /// <param name="SilendMode"></param>
            /// <returns></returns>
            public static bool DeleteExtKey(string RegKeyFileIdentifier, bool SilendMode)
            {
                bool Result = true;

                try
                {
                    // Removes the key and all its subkeys. A key that does not exist raises an
                    // exception here, so the method then returns false.
                    Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree(RegKeyFileIdentifier);
                }
                catch (Exception ex)
                {
                    Result = false; // - Записът не стана
                    // SilendMode only suppresses the message box; the false result is still
                    // returned.
                    if (!SilendMode)
                    {
                        switch (Vars.Sys.LangIndex)
                        {
                            case 0:
                                MessageBox.Show("Грешка при асоциирането на файловете:\n" + ex.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                break;
                            case 1:
                                MessageBox.Show("File association error:\n" + ex.Message, "Dorrinix - Tool", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                break;
                        }
                    }
                    
                }
                finally
                {
                    RegKeyFileIdentifier = null;
                }

                return Result;
            }
        }
    }
}
