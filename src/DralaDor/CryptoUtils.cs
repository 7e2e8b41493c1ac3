/*
 * Wraps the platform's X.509 and CMS classes and the BouncyCastle library into static helpers for
 * a desktop tool. It covers hashing, reading certificates from the current user's personal or
 * address-book store by position, checking a certificate against a CRL that is passed in or
 * downloaded from its distribution point, checking time-stamp tokens, creating, co-signing and
 * verifying PKCS #7 signatures, and enveloping data for one recipient. Store positions are counts
 * in enumeration order. A caller that fills a table from CertStoreHelper.ReadCertStore and later
 * fetches by index through GetCertificateFromStore or GetSelvaliaCertFromStore can use
 * CertStoreIsChanged to detect a store that shifted in between. Many methods report failure by
 * returning false, nulling their ref outputs and showing a message box whose text is chosen by
 * Vars.Sys.LangIndex.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;
using System.Net;

namespace DralaDor
{
    /// <summary>
    /// Holds no state of its own. Every member is a nested class whose static methods open and
    /// release their own store, parser or CMS object per call, except CertStoreHelper, whose
    /// instances keep a certificate snapshot between calls.
    /// </summary>
    public class CryptoUtils
    {
        #region Common

        /// <summary>
        /// Stateless helpers used by the other nested classes: hashing, time-stamp token checking,
        /// OID names and pulling a CRL download link out of extension bytes.
        /// </summary>
        public class Common
        {
            /// <summary>
            /// Computes the 20-byte SHA-1 digest of binaryBuffer and puts it in resultSHA1,
            /// replacing any previous array; the input is only read. A null input makes ComputeHash
            /// throw, and nothing here catches it.
            /// </summary>
            public static void HashSHA1(ref byte[] binaryBuffer, ref byte[] resultSHA1)
            {
                using (SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider())
                {
                    resultSHA1 = sha1.ComputeHash(binaryBuffer);
                }
            }

            /// <summary>
            /// Проверява подписа на TimeStamp токена с удостоверението на TSA, което токенът носи,
            /// и веригата на това удостоверение до доверен корен към момента на заверката
            /// </summary>
            public static bool TimeStampTokenIsValid(Org.BouncyCastle.Tsp.TimeStampToken Token)
            {
                // Validate throws on a bad signature or an unsuitable certificate. Any exception
                // here, including one from a malformed certificate collection, is swallowed, so
                // the method answers false instead of throwing.
                try
                {
                    // GetMatches with the token's SignerID keeps only the certificates that match
                    // the signer identifier. The body returns on the first match, so at most one
                    // certificate is checked; a token that carries no matching certificate falls
                    // through to false.
                    foreach (Org.BouncyCastle.X509.X509Certificate TsaCert in Token.GetCertificates("Collection").GetMatches(Token.SignerID))
                    {
                        // подпис, период на валидност и предназначение timeStamping
                        Token.Validate(TsaCert);
                        using (X509Chain Chain = new X509Chain())
                        {
                            // Revocation is not looked up, so the result depends only on trust
                            // anchors in the local stores, the validity periods at the time set
                            // below and the certificate structure.
                            Chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                            // Building the chain as of GenTime lets a token pass even if its TSA
                            // certificate has expired since, as long as the certificate was valid
                            // when the stamp was made.
                            Chain.ChainPolicy.VerificationTime = Token.TimeStampInfo.GenTime;
                            // The platform chain builder takes a System certificate, so the
                            // BouncyCastle certificate is re-read from its DER encoding.
                            return Chain.Build(new X509Certificate2(TsaCert.GetEncoded()));
                        }
                    }
                }
                catch { }
                // токен без удостоверение на TSA или с невалиден подпис
                return false;
            }

            /// <summary>
            /// Resolves a dotted OID to the platform's friendly name; for example 1.3.14.3.2.26
            /// gives sha1. An OID the platform does not know has a null FriendlyName and comes back
            /// as the text "Unknown".
            /// </summary>
            public static string GetAlgByOID(string AlgOID)
            {
                Oid AlgoObject = new Oid(AlgOID);
                try { return AlgoObject.FriendlyName ?? "Unknown"; }
                finally { AlgoObject = null; }
            }

            public static string OIDTextReplacer(string CertificateField)
            {
                CertificateField = CertificateField.Replace("2.5.4.20", "Phone");
                return CertificateField;
            }
            /// <summary>
            /// Finds the first "http:" in any letter case and copies characters from there up to
            /// and including the first ".crl" after it, keeping their original case. Example: in a
            /// 20-character input with "http:" at index 3 and ".crl" starting at index 14, the
            /// result is the 15 characters at indexes 3 through 17. Links that begin "https:" never
            /// match, because the five-character window then reads "https". With no "http:" the
            /// result is empty.
            /// </summary>
            public static string GetLinkFromCRLDistrPoint(ref string DataForSearch)
            {
                int i;
                int stepLen = 5;
                int endpoint = DataForSearch.Length;
               
                bool wasFound = false;
                // Inputs shorter than ten characters return empty at once. The outer loop also
                // requires i + 5 to stay below the length, so an "http:" that occupies exactly the
                // last five characters is not seen.
                if (endpoint < (5 + stepLen))
                    return "";
                StringBuilder finalLink = new StringBuilder();

                for (i = 0; (i + stepLen) < endpoint; i++)
                {
                    if (DataForSearch.Substring(i, 5).ToLower() == "http:")
                    {
                        // The inner loop stops when b reaches length minus three, so the last
                        // index it reads is length minus four, where a four-character ".crl" still
                        // fits. When no ".crl" follows, the copied text ends three characters
                        // before the input does.
                        for (int b = i; b + 3 != endpoint; b++)
                        {
                            if (DataForSearch.Substring(b, 4).ToLower() == ".crl")
                            {
                                finalLink.Append(DataForSearch.Substring(b, 4));
                                wasFound = true;
                                break;
                            }
                            else
                            {
                                finalLink.Append(DataForSearch.Substring(b, 1));
                            }
                        }
                        // Set even when no ".crl" was found, so only the first "http:" in the
                        // input is ever used.
                        wasFound = true;
                    }
                    if (wasFound)
                    {
                        break;
                    }
                }
                return finalLink.ToString();
            }
            public class GetOID
            {
                public const string CRL_DistributionPoint = "2.5.29.31";
            }
        }

        #endregion

        #region CertUtils

        /// <summary>
        /// Reads the current user's certificate stores and checks certificates against CRLs. Each
        /// store opened here is chosen through CertificateStoreSelector, opened read-only and
        /// closed in a finally block. A position always means a count in the store's enumeration
        /// order, the same order CertStoreHelper uses for its snapshot.
        /// </summary>
        public class CertUtils
        {
            /// <summary>
            /// My maps to the personal store and OtherPeople maps to the AddressBook store, both
            /// under CurrentUser.
            /// </summary>
            public enum CertificateStoreSelector
            {
                My = 0,
                OtherPeople = 1
            };

            public enum CertFilter
            {
                SelvaliaCertificates = 0,
                AllCertificates = 1
            };

            /// <summary>
            /// Keeps an in-memory array of one store's certificates between calls, so a UI can list
            /// them and fetch one by index. Call ReadCertStore first. Until it succeeds, and after
            /// it fails or finds an empty store, CertsCount is 0 and GetCertificate returns null.
            /// Each ReadCertStore call replaces the previous snapshot.
            /// </summary>
            public class CertStoreHelper : IDisposable
            {
                /// <summary>
                /// Set by the first Dispose call, so later calls do not release the array again.
                /// </summary>
                bool is_disposed = false;
                int certsCount = 0;
                public int CertsCount
                {
                    get { return certsCount; }
                }
                /// <summary>
                /// Null until ReadCertStore loads a non-empty store, and set back to null on
                /// Dispose.
                /// </summary>
                X509Certificate2[] certsInStore = null;

                /// <summary>
                /// Positions are 0-based and follow the snapshot. Any position at or past
                /// CertsCount gives null, and so does an empty snapshot.
                /// </summary>
                public X509Certificate2 GetCertificate(int CertPositionInStore)
                {
                    if (this.certsCount == 0)
                        return null;

                    if (CertPositionInStore >= this.certsCount)
                        return null;

                    return this.certsInStore[CertPositionInStore];
                }

                /// <summary>
                /// Opens the chosen store read-only, copies its certificates into the snapshot and
                /// returns true. An empty store also returns true, with CertsCount 0. On an
                /// exception the count is reset, false is returned and the reason is shown to the
                /// user. The store is closed in every case.
                /// </summary>
                public bool ReadCertStore(CertFilter CertificateSelector, CertificateStoreSelector CertStoreSelect)
                {
                    bool CertificatesAreRed = true;
                    X509Store userCaStore = null;
                    switch (CertStoreSelect)
                    {
                        case CertificateStoreSelector.My:
                            userCaStore = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                            break;
                        case CertificateStoreSelector.OtherPeople:
                            userCaStore = new X509Store(StoreName.AddressBook, StoreLocation.CurrentUser);
                            break;
                    }
                    // The old snapshot is dropped before the store is opened, so a failed or empty
                    // read never leaves stale certificates reachable.
                    this.certsInStore = null;
                    this.certsCount = 0;
                    try
                    {
                        userCaStore.Open(OpenFlags.ReadOnly);
                        if (userCaStore.Certificates.Count == 0)
                        {
                            return CertificatesAreRed;
                        }
                        int i = 0;

                        // Both filters fill the snapshot with every certificate in enumeration
                        // order. The SelvaliaCertificates branch counts first and copies in a
                        // second pass.
                        switch (CertificateSelector)
                        {
                            case CertFilter.AllCertificates:
                                // Sized from Count and then filled by enumerating Certificates
                                // again. i ends equal to the number actually copied, and that
                                // becomes the count.
                                this.certsInStore = new X509Certificate2[userCaStore.Certificates.Count];
                                foreach (X509Certificate2 x509 in userCaStore.Certificates)
                                {
                                    this.certsInStore[i] = x509;
                                    i++;
                                }
                                this.certsCount = i;
                                break;
                            case CertFilter.SelvaliaCertificates:
                                foreach (X509Certificate2 x509 in userCaStore.Certificates)
                                {
                                    i++;
                                }
                                this.certsInStore = new X509Certificate2[i];
                                this.certsCount = i;
                                i = 0;
                                foreach(X509Certificate2 x509 in userCaStore.Certificates)
                                {
                                        this.certsInStore[i] = x509;
                                        i++;
                                }
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                        // The count is zeroed so that GetCertificate returns null for every
                        // position, even if the array was partly filled before the exception.
                        this.certsCount = 0;
                        CertificatesAreRed = false;
                        // Only LangIndex values 0 and 1 produce a message. Any other value fails
                        // silently apart from the false result, and the same holds for every
                        // message switch in this file.
                        switch (Vars.Sys.LangIndex)
                        {
                            case 0:
                                System.Windows.Forms.MessageBox.Show("Процеса е прекратен неочаквано, причина:\n" + ex.Message, "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                                break;
                            case 1:
                                System.Windows.Forms.MessageBox.Show("Process is terminated:\n" + ex.Message, "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                                break;
                        }
                    }
                    finally
                    {
                        userCaStore.Close();
                        userCaStore = null;
                    }
                    return CertificatesAreRed;
                }

                /// <summary>
                /// Releases only the managed snapshot reference. On the finalizer path (disposing
                /// false) no fields are touched, as the standard dispose pattern requires.
                /// </summary>
                protected virtual void Dispose(bool disposing)
                {
                    if (!is_disposed)
                    {
                        if (disposing)
                        {
                            this.certsInStore = null;
                        }

                    }
                    is_disposed = true;
                }

                public void Dispose()
                {
                    Dispose(true);
                    // Suppress GC finalization.
                    GC.SuppressFinalize(this);
                }

                ~CertStoreHelper()
                {
                    Dispose(false);
                }
            }

            /// <summary>
            /// Opens the store again and walks it in enumeration order to copy the raw DER bytes of
            /// the certificate at the given 0-based position. A position past the end, or a
            /// negative one, leaves x509CertRawData null while the result is still true, so callers
            /// must check the buffer as well as the return value. False means the store could not
            /// be opened or read.
            /// </summary>
            public static bool GetCertificateFromStore(int certPositionInStore, ref byte[] x509CertRawData, CertificateStoreSelector CertStoreSelect)
            {
                bool Result = true;

                // Cleared first so that a miss or an exception never leaves earlier data in the
                // caller's buffer.
                x509CertRawData = null;

                X509Store userCaStore = null;
                switch (CertStoreSelect)
                {
                    case CertificateStoreSelector.My:
                        userCaStore = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                        break;
                    case CertificateStoreSelector.OtherPeople:
                        userCaStore = new X509Store(StoreName.AddressBook, StoreLocation.CurrentUser);
                        break;
                }

                int i = 0;
                try
                {
                    userCaStore.Open(OpenFlags.ReadOnly);
                    // Positions match the ones in a CertStoreHelper snapshot only while the store
                    // stays unchanged between the two reads; CertStoreIsChanged exists to check
                    // that.
                    foreach (X509Certificate2 x509 in userCaStore.Certificates)
                    {
                        if (certPositionInStore == i)
                        {
                            x509CertRawData = x509.GetRawCertData();
                            break;
                        }
                        i++;
                    }
                }
                catch (Exception ex)
                {
                    Result = false;
                    switch (Vars.Sys.LangIndex)
                    {
                        case 0:
                            System.Windows.Forms.MessageBox.Show("Процеса е прекратен неочаквано, причина:\n" + ex.Message, "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            break;
                        case 1:
                            System.Windows.Forms.MessageBox.Show("Process is terminated:\n" + ex.Message, "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            break;
                    }
                }
                finally
                {
                    userCaStore.Close();
                    userCaStore = null;
                }
                return Result;
            }
            /// <summary>
            /// Does the same walk as GetCertificateFromStore and gives the same bytes for the same
            /// position and store. GetRawCertData returns the certificate's DER encoding only,
            /// without any private key.
            /// </summary>
            public static bool GetSelvaliaCertFromStore(int certPositionInStore, ref byte[] x509CertRawData, CertificateStoreSelector CertStoreSelect)
            {
                bool Result = true;

                x509CertRawData = null;

                X509Store userCaStore = null;
                switch (CertStoreSelect)
                {
                    case CertificateStoreSelector.My:
                        userCaStore = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                        break;
                    case CertificateStoreSelector.OtherPeople:
                        userCaStore = new X509Store(StoreName.AddressBook, StoreLocation.CurrentUser);
                        break;
                }

                int i = 0;
                try
                {
                    userCaStore.Open(OpenFlags.ReadOnly);
                    foreach (X509Certificate2 x509 in userCaStore.Certificates)
                    {
                        if (i == certPositionInStore)
                        {
                            x509CertRawData = x509.GetRawCertData();

                            break;
                        }
                        i++;
                    }
                }
                catch (Exception ex)
                {
                    Result = false;
                    switch (Vars.Sys.LangIndex)
                    {
                        case 0:
                            System.Windows.Forms.MessageBox.Show("Процеса е прекратен неочаквано, причина:\n" + ex.Message, "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            break;
                        case 1:
                            System.Windows.Forms.MessageBox.Show("Process is terminated:\n" + ex.Message, "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            break;
                    }
                }
                finally
                {
                    userCaStore.Close();
                    userCaStore = null;
                }
                return Result;
            }
            /// <summary>
            /// Returns the certificate object itself instead of its bytes, in the form the signing
            /// methods below take as signerCert. A private key held in the store for this
            /// certificate is reached through this object. A missed position leaves it null while
            /// the result is still true.
            /// </summary>
            public static bool GetSelvaliaCertFromStore(int certPositionInStore, ref X509Certificate2 signerCertificate, CertificateStoreSelector CertStoreSelect)
            {
                bool Result = true;
                signerCertificate = null;

                X509Store userCaStore = null;
                switch (CertStoreSelect)
                {
                    case CertificateStoreSelector.My:
                        userCaStore = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                        break;
                    case CertificateStoreSelector.OtherPeople:
                        userCaStore = new X509Store(StoreName.AddressBook, StoreLocation.CurrentUser);
                        break;
                }

                int i = 0;
                try
                {
                    userCaStore.Open(OpenFlags.ReadOnly);
                    foreach (X509Certificate2 x509 in userCaStore.Certificates)
                    {
                        if (i == certPositionInStore)
                        {
                            signerCertificate = x509;
                            break;
                        }
                        i++;
                    }
                }
                catch (Exception ex)
                {
                    Result = false;
                    switch (Vars.Sys.LangIndex)
                    {
                        case 0:
                            System.Windows.Forms.MessageBox.Show("Процеса е прекратен неочаквано, причина:\n" + ex.Message, "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            break;
                        case 1:
                            System.Windows.Forms.MessageBox.Show("Process is terminated:\n" + ex.Message, "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            break;
                    }
                }
                finally
                {
                    userCaStore.Close();
                    userCaStore = null;
                }
                return Result;
            }
            /// <summary>
            /// Detects a store that changed since the table was filled. The Issuer and SerialNumber
            /// columns of the row must hold those values in the same string form that
            /// X509Certificate2 gives.
            /// </summary>
            public static bool CertStoreIsChanged(ref X509Certificate2 CertForCheck, int CertPositionInTable, ref DataTable CertificatesTable)
            {
                bool StoreIsChanged = false;
                // Issuer is compared first, and SerialNumber only when the issuers agree; a
                // mismatch in either counts as a change. The string comparison is ordinal and
                // case-sensitive. CertPositionInTable must be a valid row index, because nothing
                // here catches an out-of-range row.
                if (CertForCheck.Issuer != CertificatesTable.Rows[CertPositionInTable].ItemArray[(int)Utils.DataTableColumn.Issuer].ToString())
                {
                    StoreIsChanged = true;
                }
                else
                {
                    if (CertForCheck.SerialNumber != CertificatesTable.Rows[CertPositionInTable].ItemArray[(int)Utils.DataTableColumn.SerialNumber].ToString())
                    {
                        StoreIsChanged = true;
                    }
                }
                // The message is shown here, so callers only have to stop when true comes back.
                if (StoreIsChanged)
                {
                    switch (Vars.Sys.LangIndex)
                    {
                        case 0:
                            System.Windows.Forms.MessageBox.Show("Операцията е прекратена, хранилището с удостоверенията е било променено.", "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            break;
                        case 1:
                            System.Windows.Forms.MessageBox.Show("Opertaion terminated, personal certificate store is changed.", "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            break;
                    }
                }
                return StoreIsChanged;
            }
            /// <summary>
            /// Метод за зареждане на CRL и извличане на информация за него.
            /// </summary>
            /// <param name="CrlBytes">CRL, който да бъде зареден.</param>
            /// <param name="CrlPeriod">Публикуван и следващ ъпдейт - за публикувания CRL.</param>
            /// <param name="IssuerDN">Доставчик, издал CRL.</param>
            /// <returns>Методът връща информация за това дали CRL е зареден успешно.</returns>

            public static bool GetCrlInfo(ref byte[] CrlBytes,ref string CrlPeriod, ref string IssuerDN)
            {
                Org.BouncyCastle.X509.X509CrlParser x509CrlParser = new Org.BouncyCastle.X509.X509CrlParser();
                Org.BouncyCastle.X509.X509Crl x509Crl;
                try
                {
                    // A CRL without a NextUpdate field makes NextUpdate.Value throw below. That
                    // exception lands in the catch and is reported as a bad format, so only CRLs
                    // that carry both dates load.
                    x509Crl = x509CrlParser.ReadCrl(CrlBytes);
                    IssuerDN = x509Crl.IssuerDN.ToString();
                    switch (Vars.Sys.LangIndex)
                    {
                        case 0:
                            // Both dates are formatted with DateTime.ToString under the current
                            // culture; " (GMT)" is appended as plain text.
                            CrlPeriod = "Публикуван:   " + x509Crl.ThisUpdate.ToString() + " (GMT)\nСледващо обновяване:   " + x509Crl.NextUpdate.Value.ToString() + " (GMT)";
                            break;
                        case 1:
                            CrlPeriod = "Publicated date:   " + x509Crl.ThisUpdate.ToString() + " (GMT)\nNext update:   " + x509Crl.NextUpdate.Value.ToString() + " (GMT)";
                            break;
                    }
                }
                catch
                {
                    // On failure all three outputs are cleared, including the caller's CrlBytes,
                    // so a buffer that failed to parse cannot be passed on by mistake.
                    IssuerDN = "";
                    CrlPeriod = "";
                    CrlBytes = null;
                    switch (Vars.Sys.LangIndex)
                    {
                        case 0:
                            System.Windows.Forms.MessageBox.Show("Процеса е прекратен неочаквано, причина:\nСваления от сайта на Доставчика CRL е с некоректен формат и не може да бъде зареден.", "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            break;
                        case 1:
                            System.Windows.Forms.MessageBox.Show("Process is terminated:\nDownloadet CRL is not correct.", "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            break;
                    }
                    return false;
                }
                finally
                {
                    x509CrlParser = null;
                    x509Crl = null;
                }
                return true;
            }

            /// <summary>
            /// Returns true only when the certificate is not listed in a CRL that parses, names the
            /// certificate's issuer and verifies with the issuer's public key. With OnLoneCrl true
            /// the CRL is downloaded from the first "http:" link in the certificate's distribution
            /// points extension and handed back in CrlBytes; otherwise the caller's CrlBytes are
            /// used. A revoked certificate returns false without a message, and most other failures
            /// show one.
            /// </summary>
            public static bool CheckCertInCRL(ref byte[] CertBytes, ref byte[] CrlBytes,bool OnLoneCrl, ref string CrlPeriod, ref string RevocationDate, ref string IssuerDN)
            {
                // A null certificate returns false with no message and leaves all outputs
                // unchanged.
                if (CertBytes == null)
                    return false;
                Org.BouncyCastle.X509.X509CertificateParser x509CertificateParser = new Org.BouncyCastle.X509.X509CertificateParser();
                // Parsing happens outside any try, so bytes that are not a certificate make this
                // method throw to the caller instead of returning false.
                Org.BouncyCastle.X509.X509Certificate x509Certificate = x509CertificateParser.ReadCertificate(CertBytes);
                x509CertificateParser = null;
                if (OnLoneCrl)
                {
                    byte[] CrlDistrPointExt = null;
                    // In this mode the caller's CRL is discarded up front, so CrlBytes comes back
                    // null from any failure before the download succeeds.
                    CrlBytes = null;
                    string DownloadLink = "";
                    try
                    {
                        // BouncyCastle's GetExtensionValue returns null when the extension is
                        // absent, and calling GetEncoded on that null throws. That is how a
                        // certificate without distribution points reaches the message below.
                        CrlDistrPointExt = x509Certificate.GetExtensionValue(Common.GetOID.CRL_DistributionPoint).GetEncoded();
                    }
                    catch
                    {
                        x509Certificate = null;
                        switch (Vars.Sys.LangIndex)
                        {
                            case 0:
                                System.Windows.Forms.MessageBox.Show("Не е намерен \"http\" линк към CRL в избраното от Вас удостоверение.", "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                                break;
                            case 1:
                                System.Windows.Forms.MessageBox.Show("Not found \"http\" link for download of CRL in this certificate.", "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                                break;
                        }
                        return false;
                    }
                    if (CrlDistrPointExt != null)
                    {
                        // The extension's DER bytes are decoded as UTF-8 only to expose the ASCII
                        // text of any URI inside. The binary tag and length bytes around it become
                        // noise, which GetLinkFromCRLDistrPoint skips while it looks for "http:".
                        DownloadLink = Encoding.UTF8.GetString(CrlDistrPointExt);
                        DownloadLink = Common.GetLinkFromCRLDistrPoint(ref DownloadLink);
                        CrlDistrPointExt = null;
                        if (DownloadLink == "")
                        {
                            switch (Vars.Sys.LangIndex)
                            {
                                case 0:
                                    System.Windows.Forms.MessageBox.Show("Не е намерен \"http\" линк към CRL в избраното от Вас удостоверение.", "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                                    break;
                                case 1:
                                    System.Windows.Forms.MessageBox.Show("Not found \"http\" link for download of CRL in this certificate.", "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                                    break;
                            }
                            x509Certificate = null;
                            return false;
                        }
                    }
                    // DownloadData is a blocking HTTP GET with the WebClient defaults. The client
                    // is disposed in finally whether or not the download succeeds.
                    WebClient WebDwnload = null;
                    try
                    {
                        WebDwnload = new WebClient();
                        CrlBytes = WebDwnload.DownloadData(DownloadLink);
                    }
                    catch (Exception ex)
                    {
                        CrlBytes = null;
                        switch (Vars.Sys.LangIndex)
                        {
                            case 0:
                                System.Windows.Forms.MessageBox.Show("При опит да бъде зареден CRL от:\n\"%CRLPATH%\"\nе възникнала следната грешка: ".Replace("%CRLPATH%", DownloadLink) + ex.Message, "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                                break;
                            case 1:
                                System.Windows.Forms.MessageBox.Show("Error downloading CRL from:\n\"%CRLPATH%\"\nError message is: ".Replace("%CRLPATH%", DownloadLink) + ex.Message, "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                                break;
                        }
                        return false;
                    }
                    finally
                    {
                        if (WebDwnload != null)
                        {
                            WebDwnload.Dispose();
                            WebDwnload = null;
                        }
                    }
                }
                // From here both modes share one path: parse the CRL, compare issuers, verify the
                // CRL signature, then look up the serial number.
                Org.BouncyCastle.X509.X509CrlParser x509CrlParser = new Org.BouncyCastle.X509.X509CrlParser();
                try
                {
                    Org.BouncyCastle.X509.X509Crl x509Crl = x509CrlParser.ReadCrl(CrlBytes);
                    // IssuerDN and CrlPeriod are filled before the issuer check, so they are
                    // already set when the method returns false for a CRL from another issuer.
                    IssuerDN = x509Crl.IssuerDN.ToString();
                    switch (Vars.Sys.LangIndex)
                    {
                        case 0:
                            CrlPeriod = "Публикуван:   " + x509Crl.ThisUpdate.ToString() + " (GMT)\nСледващо обновяване:   " + x509Crl.NextUpdate.Value.ToString() + " (GMT)";
                            break;
                        case 1:
                            CrlPeriod = "Publicated date:   " + x509Crl.ThisUpdate.ToString() + " (GMT)\nNext update:   " + x509Crl.NextUpdate.Value.ToString() + " (GMT)";
                            break;
                    }
                    // Issuer names are compared as BouncyCastle DN strings, which list the
                    // attributes in their encoded order.
                    if (x509Crl.IssuerDN.ToString() != x509Certificate.IssuerDN.ToString())
                    {
                        switch (Vars.Sys.LangIndex)
                        {
                            case 0:
                                System.Windows.Forms.MessageBox.Show("Удостоверението за валидация и заредения CRL не са издадени от един и същ ДУУ.\nОперацията е прекратена.", "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                                break;
                            case 1:
                                System.Windows.Forms.MessageBox.Show("Certificate for validation and loadet CRL is issued from different CA.\nProcess over certificate validation is terminated.", "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                                break;
                        }
                        return false;
                    }
                    // The CRL signature is checked against the public key returned by
                    // GetIssuerCertificate. Verify throws on a mismatch, and the catch below
                    // reports that as an incorrect CRL.
                    x509Crl.Verify(GetIssuerCertificate(CertBytes).GetPublicKey());
                    // The lookup is by serial number only; the issuer comparison above is what
                    // ties that serial number to the right CA.
                    Org.BouncyCastle.X509.X509CrlEntry x509RevokedCert = x509Crl.GetRevokedCertificate(x509Certificate.SerialNumber);
                    if (x509RevokedCert != null)
                    {
                        // RevocationDate is written only here and, as an empty string, on success.
                        // Every other failure leaves the caller's value as it was.
                        RevocationDate = x509RevokedCert.RevocationDate.ToString() + " (GMT)";
                        return false;
                    }
                }
                catch
                {
                    // Any exception from parsing, from NextUpdate.Value or from Verify lands here
                    // and clears CrlBytes.
                    CrlBytes = null;
                    switch (Vars.Sys.LangIndex)
                    {
                        case 0:
                            System.Windows.Forms.MessageBox.Show("Процеса е прекратен неочаквано, причина:\nСваления от сайта на Доставчика CRL е с некоректен формат и не може да бъде зареден.", "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            break;
                        case 1:
                            System.Windows.Forms.MessageBox.Show("Process is terminated:\nDownloadet CRL is not correct.", "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            break;
                    }
                    return false;
                }
                finally
                {
                    x509CrlParser = null;
                    x509Certificate = null;
                    x509CertificateParser = null;
                }
                RevocationDate = "";
                return true;
            }

            /// <summary>
            /// Finds the issuer by building a chain through the platform's local stores, with
            /// revocation not checked. AllFlags makes the builder ignore validity errors, so the
            /// elements are filled even for an expired or untrusted certificate. Element 0 is the
            /// certificate itself and element 1 its issuer, so for a leaf, intermediate and root
            /// chain the intermediate is returned. When no issuer is found the chain has one
            /// element, and the certificate itself is returned.
            /// </summary>
            private static Org.BouncyCastle.X509.X509Certificate GetIssuerCertificate(byte[] CertBytes)
            {
                using (X509Certificate2 cert = new X509Certificate2(CertBytes))
                using (X509Chain chain = new X509Chain())
                {
                    chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                    chain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllFlags;
                    chain.Build(cert);
                    int issuerIndex = chain.ChainElements.Count > 1 ? 1 : 0;
                    return new Org.BouncyCastle.X509.X509CertificateParser().ReadCertificate(chain.ChainElements[issuerIndex].Certificate.RawData);
                }
            }
        }

        #endregion
        #region SignatureUtils

        /// <summary>
        /// Creates, co-signs, inspects and verifies PKCS #7 / CMS SignedData through
        /// System.Security.Cryptography.Pkcs. The signing and verifying methods replace their ref
        /// byte buffers in place with the result, or set them to null on failure, so callers should
        /// keep their own copy of any input they still need.
        /// </summary>
        public class SignatureUtils
        {
            /// <summary>
            /// Wraps binaryBuffer as data content and replaces it with the DER-encoded SignedData.
            /// Detached true leaves the content out of the result, so the original bytes must
            /// travel beside the signature. The signer's private key must be reachable through
            /// signerCert.
            /// </summary>
            public static bool Sign(X509Certificate2 signerCert, ref byte[] binaryBuffer, bool Detached)
            {
                bool Result = true;
                ContentInfo Signature_ContentInfo = null;
                SignedCms Signature_SignedCMS = null;
                CmsSigner CMS_Signer = null;
                try
                {
                    Signature_ContentInfo = new ContentInfo(binaryBuffer);
                    Signature_SignedCMS = new SignedCms(Signature_ContentInfo, Detached);
                    CMS_Signer = new CmsSigner(signerCert);
                    // silent false lets the platform show its own prompts while the signature is
                    // computed, such as a PIN or key-access dialog from the key's provider.
                    Signature_SignedCMS.ComputeSignature(CMS_Signer, false);
                    binaryBuffer = Signature_SignedCMS.Encode();
                }
                catch (Exception ex)
                {
                    // On failure the input content itself is lost from the ref buffer, not only
                    // the signature.
                    binaryBuffer = null;
                    Result = false;
                    switch (Vars.Sys.LangIndex)
                    {
                        case 0:
                            System.Windows.Forms.MessageBox.Show("Процеса е прекратен неочаквано, причина:\n" + ex.Message, "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            break;
                        case 1:
                            System.Windows.Forms.MessageBox.Show("Process is terminated:\n" + ex.Message, "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            break;
                    }
                }
                Signature_ContentInfo = null;
                Signature_SignedCMS = null;
                CMS_Signer = null;
                return Result;
            }
            /// <summary>
            /// Decodes an existing SignedData and computes one more signature over its content. The
            /// encoded result carries the earlier signers plus signerCert; the existing signatures
            /// are kept, not replaced.
            /// </summary>
            public static bool ReSign(X509Certificate2 signerCert, ref byte[] binarySignature, bool Detached)
            {
                bool Result = true;
                SignedCms Signature_SignedCMS = new SignedCms();
                CmsSigner CMS_Signer = null;
                try
                {
                    Signature_SignedCMS.Decode(binarySignature);
                    CMS_Signer = new CmsSigner(signerCert);
                    Signature_SignedCMS.ComputeSignature(CMS_Signer, false);
                    binarySignature = Signature_SignedCMS.Encode();
                }
                catch (Exception ex)
                {
                    binarySignature = null;
                    Result = false;
                    switch (Vars.Sys.LangIndex)
                    {
                        case 0:
                            System.Windows.Forms.MessageBox.Show("Процеса е прекратен неочаквано, причина:\n" + ex.Message, "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            break;
                        case 1:
                            System.Windows.Forms.MessageBox.Show("Process is terminated:\n" + ex.Message, "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            break;
                    }
                }
                Signature_SignedCMS = null;
                CMS_Signer = null;
                return Result;
            }
            /// <summary>
            /// Co-signs a detached signature. The content is supplied separately in
            /// binaryMsgContent, the SignedCms is built around it, and Decode then reads the
            /// existing signers, so the new signature covers the same bytes. Only binarySignature
            /// is replaced; the content buffer is left as it is, even on failure.
            /// </summary>
            public static bool ReSignDetached(X509Certificate2 signerCert, ref byte[] binarySignature, ref byte[] binaryMsgContent, bool Detached)
            {
                bool Result = true;
                SignedCms Signature_SignedCMS = new SignedCms();
                ContentInfo Signature_ContentInfo = null;
                CmsSigner CMS_Signer = null;
                try
                {
                    Signature_ContentInfo = new ContentInfo(binaryMsgContent);
                    // The content goes in through the constructor because a detached encoding
                    // carries none for Decode to read.
                    Signature_SignedCMS = new SignedCms(Signature_ContentInfo, Detached);
                    Signature_SignedCMS.Decode(binarySignature);
                    CMS_Signer = new CmsSigner(signerCert);
                    Signature_SignedCMS.ComputeSignature(CMS_Signer, false);
                    binarySignature = Signature_SignedCMS.Encode();
                }
                catch (Exception ex)
                {
                    binarySignature = null;
                    Result = false;
                    switch (Vars.Sys.LangIndex)
                    {
                        case 0:
                            System.Windows.Forms.MessageBox.Show("Процеса е прекратен неочаквано, причина:\n" + ex.Message, "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            break;
                        case 1:
                            System.Windows.Forms.MessageBox.Show("Process is terminated:\n" + ex.Message, "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            break;
                    }
                }
                Signature_ContentInfo = null;
                Signature_SignedCMS = null;
                CMS_Signer = null;
                return Result;
            }
            /// <summary>
            /// Tells a Base64 text signature from a binary one. The bytes are read as UTF-8 text;
            /// if that text is valid Base64, binaryBuffer is replaced with the decoded bytes and
            /// true is returned. Invalid Base64, such as raw DER, returns false and leaves the
            /// buffer untouched, so callers can try this first and fall back to the raw bytes. Line
            /// breaks in the text are accepted, but PEM header and footer lines make it fail.
            /// </summary>
            public static bool CheckBase64Signature(ref byte[] binaryBuffer)
            {
                if (binaryBuffer == null)
                    return false;
                if (binaryBuffer.Length < 1)
                    return false;
                string tempConvert = Encoding.UTF8.GetString(binaryBuffer);
                try
                {
                    binaryBuffer = Convert.FromBase64String(tempConvert);
                }
                catch
                {
                    return false;
                }
                finally
                {
                    tempConvert = null;
                }
                return true;
            }
            /// <summary>
            /// Decodes the SignedData and treats empty embedded content as detached, so a message
            /// that embeds zero-length content also reports true. Decode is not guarded, so bytes
            /// that are not SignedData throw to the caller.
            /// </summary>
            public static bool SignatureIsDetached(ref byte[] binaryBuffer)
            {
                bool isDetachedSignature = false;
                SignedCms Signature_SignedCMS = new SignedCms();
                Signature_SignedCMS.Decode(binaryBuffer);
                if (Signature_SignedCMS.ContentInfo.Content.Length == 0)
                    isDetachedSignature = true;
                Signature_SignedCMS = null;
                return isDetachedSignature;
            }
            /// <summary>
            /// Verifies an attached signature. On success it replaces binarySignature with the
            /// signed content and returns each signer's certificate in SignerInfos order.
            /// CheckSignature(true) checks only the signature values, not whether the signer
            /// certificates chain to a trusted root or are revoked, so trust must be judged
            /// separately, for instance with CheckCertInCRL. Any failure nulls the buffer and the
            /// certificates, sets signersCount to 0 and shows a message.
            /// </summary>
            public static bool SignatureVerify(ref byte[] binarySignature, ref X509Certificate2[] certSigner, ref int signersCount)
            {
                bool Signature_IsVerify = true;
                certSigner = null;
                SignedCms SignedMsg = new SignedCms();
                SignerInfoEnumerator SignerInfoEnumerator = null;
                int j = 0;
                try
                {
                    SignedMsg.Decode(binarySignature);
                    SignedMsg.CheckSignature(true);
                    signersCount = SignedMsg.SignerInfos.Count;
                    // The array is sized from SignerInfos.Count, so j cannot run past its end.
                    certSigner = new X509Certificate2[signersCount];
                    SignerInfoEnumerator = SignedMsg.SignerInfos.GetEnumerator();
                    while (SignerInfoEnumerator.MoveNext())
                    {
                        certSigner[j] = SignerInfoEnumerator.Current.Certificate;
                        j++;
                    }
                    // The content is taken only after verification has succeeded.
                    binarySignature = SignedMsg.ContentInfo.Content;
                }
                catch
                {
                    Signature_IsVerify = false;
                    binarySignature = null;
                    certSigner = null;
                    signersCount = 0;
                    switch (Vars.Sys.LangIndex)
                    {
                        case 0:
                            System.Windows.Forms.MessageBox.Show("Проверката на подписаното съдържание е неуспешна.", "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            break;
                        case 1:
                            System.Windows.Forms.MessageBox.Show("Verification of the signed PKCS #7 failed.", "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            break;
                    }
                }
                SignerInfoEnumerator = null;
                SignedMsg = null;
                return Signature_IsVerify;
            }
            /// <summary>
            /// Performs the same checks for a detached signature, with the content supplied in
            /// binaryMsgContent and the SignedCms built around it before decoding. On success both
            /// buffers keep their input, and only the signer certificates and count are filled. On
            /// failure both buffers are set to null.
            /// </summary>
            public static bool SignatureVerify(ref byte[] binaryDetachedSignature, ref byte[] binaryMsgContent, ref X509Certificate2[] certSigner, ref int signersCount)
            {
                bool Signature_IsVerify = true;
                certSigner = null;
                SignedCms SignedMsg = null;
                SignerInfoEnumerator SignerInfoEnumerator = null;
                ContentInfo CMS_Content = null;
                int j = 0;
                try
                {
                    CMS_Content = new ContentInfo(binaryMsgContent);
                    // true marks the message as detached, so the signature is checked over
                    // binaryMsgContent rather than over content from the encoding.
                    SignedMsg = new SignedCms(CMS_Content, true);
                    SignedMsg.Decode(binaryDetachedSignature);
                    SignedMsg.CheckSignature(true);
                    signersCount = SignedMsg.SignerInfos.Count;
                    certSigner = new X509Certificate2[signersCount];
                    SignerInfoEnumerator = SignedMsg.SignerInfos.GetEnumerator();
                    while (SignerInfoEnumerator.MoveNext())
                    {
                        certSigner[j] = SignerInfoEnumerator.Current.Certificate;
                        j++;
                    }
                }
                catch
                {
                    Signature_IsVerify = false;
                    binaryDetachedSignature = null;
                    binaryMsgContent = null;
                    certSigner = null;
                    signersCount = 0;
                    switch (Vars.Sys.LangIndex)
                    {
                        case 0:
                            System.Windows.Forms.MessageBox.Show("Проверката на подписаното съдържание е неуспешна.", "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            break;
                        case 1:
                            System.Windows.Forms.MessageBox.Show("Verification of the signed PKCS #7 failed.", "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                            break;
                    }
                }
                CMS_Content = null;
                SignerInfoEnumerator = null;
                SignedMsg = null;
                return Signature_IsVerify;
            }
        }
        #endregion
        #region CMS_Encrypt

        /// <summary>
        /// Builds and opens CMS EnvelopedData for a single recipient through
        /// System.Security.Cryptography.Pkcs. Encrypting needs only the recipient's certificate.
        /// Decrypting needs a matching certificate with a private key in the current user's
        /// personal store.
        /// </summary>
        public class CmsEncrypt
        {
            /// <summary>
            /// Wraps Unencrypted as data content and encrypts it with the platform's default
            /// content-encryption algorithm for EnvelopedCms. The content key is wrapped for
            /// RecipientCert's public key, and the DER encoding goes to Encrypted. DecryptingDecode
            /// reports which algorithm was used. Unencrypted is not changed; on failure Encrypted
            /// becomes null and false is returned.
            /// </summary>
            public static bool Encrypting(ref X509Certificate2 RecipientCert, ref byte[] Unencrypted, ref byte[] Encrypted)
            {
                bool ResultStatus = true;
                CmsRecipient Recipient = null;
                ContentInfo Content = null;
                EnvelopedCms EnvelopedCMSMsg = null;
                try
                {
                    Recipient = new CmsRecipient(RecipientCert);
                    Content = new ContentInfo(Unencrypted);
                    EnvelopedCMSMsg = new EnvelopedCms(Content);
                    EnvelopedCMSMsg.Encrypt(Recipient);
                    Encrypted = EnvelopedCMSMsg.Encode();
                }
                catch (Exception ex)
                {
                    Encrypted = null;
                    switch (Vars.Sys.LangIndex)
                    {
                        case 0:
                            System.Windows.Forms.MessageBox.Show("Процеса е прекратен неочаквано, причина:\n" + ex.Message, "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Question);
                            break;
                        case 1:
                            System.Windows.Forms.MessageBox.Show("Process is terminated:\n" + ex.Message, "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Question);
                            break;
                    }
                    ResultStatus = false;
                }
                finally
                {
                    Recipient = null;
                    Content = null;
                    EnvelopedCMSMsg = null;
                }
                return ResultStatus;
            }
            /// <summary>
            /// Decodes EnvelopedData and decrypts it. DecryptedResult receives what Encode returns
            /// for the message after Decrypt, or null on any failure. EncryptedContent is left
            /// unchanged in both outcomes.
            /// </summary>
            public static bool Decrypting(ref byte[] EncryptedContent, ref byte[] DecryptedResult)
            {
                bool ResultStatus = true;
                EnvelopedCms Decryptor = null;
                try
                {
                    Decryptor = new EnvelopedCms();
                    Decryptor.Decode(EncryptedContent);
                    // Decrypt searches the user's personal store for a recipient certificate that
                    // has a private key, and it throws when none matches.
                    using (X509Store userStore = new X509Store(StoreName.My, StoreLocation.CurrentUser))
                    {
                        userStore.Open(OpenFlags.ReadOnly);
                        Decryptor.Decrypt(userStore.Certificates);
                    }
                    DecryptedResult = Decryptor.Encode();
                }
                catch (Exception ex)
                {
                    DecryptedResult = null;
                    switch (Vars.Sys.LangIndex)
                    {
                        case 0:
                            System.Windows.Forms.MessageBox.Show("Процеса е прекратен неочаквано, причина:\n" + ex.Message, "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Question);
                            break;
                        case 1:
                            System.Windows.Forms.MessageBox.Show("Process is terminated:\n" + ex.Message, "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Question);
                            break;
                    }
                    ResultStatus = false;
                }
                finally
                {
                    Decryptor = null;
                }
                return ResultStatus;
            }
            /// <summary>
            /// Reads only the content-encryption algorithm of EnvelopedData, without decrypting, so
            /// no private key is needed. The name is the OID's FriendlyName and can be null for an
            /// OID the platform does not know. On failure CryptAlgName keeps its previous value and
            /// false is returned.
            /// </summary>
            public static bool DecryptingDecode(ref byte[] EncryptedContent, ref string CryptAlgName)
            {
                bool ResultStatus = true;
                EnvelopedCms Decryptor = null;
                try
                {
                    Decryptor = new EnvelopedCms();
                    Decryptor.Decode(EncryptedContent);
                    CryptAlgName = Decryptor.ContentEncryptionAlgorithm.Oid.FriendlyName;
                }
                catch (Exception ex)
                {
                    switch (Vars.Sys.LangIndex)
                    {
                        case 0:
                            System.Windows.Forms.MessageBox.Show("Процеса е прекратен неочаквано, причина:\n" + ex.Message, "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Question);
                            break;
                        case 1:
                            System.Windows.Forms.MessageBox.Show("Process is terminated:\n" + ex.Message, "Dorrinix - Tool", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Question);
                            break;
                    }
                    ResultStatus = false;
                }
                finally
                {
                    Decryptor = null;
                }
                return ResultStatus;
            }
        }
        #endregion
    }
}
