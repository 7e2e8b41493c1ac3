/*
 * Holds the program's shared settings and fixed texts in four nested structs. Sys keeps
 * process-wide state behind static get/set properties: language index, paths, program name and
 * version, time-stamp server, pending file names and size limits. ContextMnuVals, FileExtensions
 * and Messages are const tables. Most of their texts come as a pair whose names differ only in the
 * _BG or _ENG suffix, and LangIndex holds the chosen language as a plain integer. No logic runs
 * here: every value is read or written directly, so all code in the process sees the same Sys
 * values and the last write wins.
 */
using Org.BouncyCastle.Tsp;
using Org.BouncyCastle.Asn1.Cms;
using Org.BouncyCastle.Asn1.X509;
using Org.BouncyCastle.Asn1.Ocsp;
using Org.BouncyCastle.X509;
using Org.BouncyCastle.X509.Store;
using Org.BouncyCastle.Crypto.Digests;
using System.Windows.Forms;


namespace DralaDor
{
    /// <summary>
    /// Has no fields or methods of its own; every value is reached through a nested struct, as in
    /// Vars.Sys.LangIndex or Vars.Messages.CaptionMsg.
    /// </summary>
    public class Vars
    {
        /// <summary>
        /// Every member is static, so a Sys value created with new carries no data; the state
        /// exists once per application domain and is shared by all callers. Fields keep their
        /// initial values until a setter runs, and no setter checks what it stores.
        /// </summary>
        public struct Sys
        {
            /// <summary>
            /// Default configuration text of two key=value lines, each ended by CRLF, setting
            /// FileAssotiation to 1 and Language to 0. The key is spelled FileAssotiation here, so
            /// text matched against it must use that exact spelling; Language=0 agrees with the
            /// initial languageIndex of 0.
            /// </summary>
            private const string configFileContent = "FileAssotiation=1\r\nLanguage=0\r\n";
            /// <summary>
            /// Temp file name for certificate viewing, exposed read-only through CertViewTempName.
            /// It differs from certTempName (tempCertView.cer against tmpViewCert.cer), so the two
            /// names never refer to the same file in one directory.
            /// </summary>
            private const string certViewTempName = "tempCertView.cer";
            /// <summary>
            /// Initial language index 0. LangIndex stores any int it is given, so readers must cope
            /// with values outside the two language variants the texts provide.
            /// </summary>
            private static int languageIndex = 0;
            /// <summary>
            /// Bare configuration file name with no directory part; it is static but exposed only
            /// through a getter, so it cannot be changed from outside Sys.
            /// </summary>
            private static string confFileName = "CryptoTool.ini";
            /// <summary>
            /// Default time-stamp server address, kept until TsaServer is set; the setter accepts
            /// any string, including null or an empty one, without checking that it is a valid URL.
            /// </summary>
            private static string tsaServer = "https://ts.tsa-provider.example/tsa30";
            /// <summary>
            /// Static field rather than const, read only through the CertTempName getter, so
            /// callers read it at run time instead of having the text compiled into them as with
            /// certViewTempName.
            /// </summary>
            private static string certTempName = "tmpViewCert.cer";
            /// <summary>
            /// progVersion, progPath, progName and tempPath start as null and stay null until their
            /// setters run, so reading them earlier yields null.
            /// </summary>
            private static string progVersion;
            private static string progPath;
            private static string progName;
            private static string tempPath;
            /// <summary>
            /// Explicitly null at start, like fileFromCmdLine; readers of SignedFileToTS must treat
            /// null as no file name having been stored.
            /// </summary>
            private static string signedFileToTS = null;
            /// <summary>
            /// Starts false, because bool fields default to false, while the default configuration
            /// text carries FileAssotiation=1; the two agree only after FileAssociate is set.
            /// </summary>
            private static bool fileAssociate;
            private static string fileFromCmdLine = null;
            /// <summary>
            /// Byte limits for signing, encrypting and decrypting. The first two are equal, and all
            /// three are int constants well under int.MaxValue of 2147483647.
            /// </summary>
            private const int maxFileLenght = 95521027;
            private const int maxEncrFileLenght = 95521027;
            /// <summary>
            /// The decrypt limit 95525123 is exactly 4096 bytes larger than 95521027, so a length
            /// up to 95525123 stays within it while exceeding the other two limits by as much as
            /// 4096 bytes.
            /// </summary>
            private const int maxDecrFileLenght = 95525123;

            public static string ConfigFileContent { get { return configFileContent; } }
            public static string CertViewTempName { get { return certViewTempName; } }
            /// <summary>
            /// Plain read and write of the shared index; a write changes the value that every later
            /// reader sees, with no event raised and no range check.
            /// </summary>
            public static int LangIndex { get { return languageIndex; } set { languageIndex = value; } }
            public static string ProgVersion { get { return progVersion; } set { progVersion = value; } }
            public static string ProgPath { get { return progPath; } set { progPath = value; } }
            public static string ProgName { get { return progName; } set { progName = value; } }
            public static string TempPath { get { return tempPath; } set { tempPath = value; } }
            /// <summary>
            /// Read-only: the name can be read but not replaced, unlike TsaServer or LangIndex.
            /// </summary>
            public static string ConfFileName { get { return confFileName; } }
            public static string TsaServer { get { return tsaServer; } set { tsaServer = value; } }
            public static bool FileAssociate { get { return fileAssociate; } set { fileAssociate = value; } }
            public static string CertTempName{ get { return certTempName; } }
            /// <summary>
            /// Returns the byte limit itself; the matching MaxMB property returns a separate
            /// literal rather than a value computed from this one.
            /// </summary>
            public static int MaxBytesFileLenght { get { return maxFileLenght; } }
            /// <summary>
            /// Hard-coded 91, not derived from maxFileLenght: 95521027 / 1048576 is about 91.1, so
            /// 91 is the whole-megabyte value rounded down. Changing the byte limit leaves this
            /// number unchanged, and also the 91MB written into the FileSignAbortToLarge texts.
            /// </summary>
            public static int MaxMBFileLenght { get { return 91; } }
            /// <summary>
            /// Equal to MaxBytesFileLenght but backed by its own constant, so changing one limit
            /// leaves the other as it is.
            /// </summary>
            public static int MaxBytesEncryptFileLenght { get { return maxEncrFileLenght; } }
            public static int MaxMBEncryptFileLenght { get { return 91; } }
            public static int MaxBytesDecryptFileLenght { get { return maxDecrFileLenght; } }
            /// <summary>
            /// Also a literal 91: 95525123 / 1048576 is about 91.1 as well, since the extra 4096
            /// bytes fall far short of another whole megabyte of 1048576 bytes.
            /// </summary>
            public static int MaxMBDecryptFileLenght { get { return 91; } }
            /// <summary>
            /// Plain pass-through to the shared fields; null is a valid stored value and is also
            /// the initial one.
            /// </summary>
            public static string SignedFileToTS { get { return signedFileToTS; } set { signedFileToTS = value; } }
            public static string FileFromCmdLine { get { return fileFromCmdLine; } set { fileFromCmdLine = value; } }
        }

        /// <summary>
        /// Context-menu captions for six actions (sign, check signature, check time-stamp, generate
        /// time-stamp, encrypt, decrypt), each given as a _BG and an _ENG const. Being const, the
        /// values are compiled into every place that uses them, so a change needs the referencing
        /// code to be rebuilt.
        /// </summary>
        public struct ContextMnuVals
        {
            /// <summary>
            /// The _BG texts are Cyrillic, so the source file must be saved in an encoding the
            /// compiler reads correctly, or these strings end up garbled.
            /// </summary>
            public const string MnuSign_BG             = "Подпиши със Dorrinix";
            public const string MnuSign_ENG            = "Sign with Dorrinix";
            public const string MnuCheckSignature_BG   = "Провери подпис със Dorrinix";
            public const string MnuCheckSignature_ENG  = "Check signature with Dorrinix";
            public const string MnuTspCheckResponse_BG = "Провери TimeStamp със Dorrinix";
            public const string MnuTspCheckResponse_ENG = "TimeStamp check with Dorrinix";
            public const string MnuTspGenerate_BG      = "Генерирай TimeStamp със Dorrinix";
            public const string MnuTspGenerate_ENG     = "Generate TimeStamp with Dorrinix";
            public const string MnuEncrypt_BG          = "Криптирай със Dorrinix";
            public const string MnuEncrypt_ENG         = "Encrypt with Dorrinix";
            public const string MnuDecrypt_BG          = "Декриптирай със Dorrinix";
            public const string MnuDecrypt_ENG         = "Decrypt with Dorrinix";
        }

        /// <summary>
        /// Extension strings and per-type constants for the four file types p7s, p7m, tsr and enc,
        /// plus xml, signed xml, a wildcard and three slash tokens.
        /// </summary>
        public struct FileExtensions
        {
            /// <summary>
            /// A bare asterisk with no dot, unlike the extension constants below, which all begin
            /// with a dot.
            /// </summary>
            public const string AllFiles               = "*";
            public const string p7s                    = ".p7s";
            public const string p7m                    = ".p7m";
            public const string tsr                    = ".tsr";
            public const string xml                    = ".xml";
            public const string enc                    = ".enc";
            /// <summary>
            /// A double extension: Path.GetExtension on a name ending in .signed.xml returns only
            /// .xml, so matching this constant needs a check on the end of the whole name, for
            /// example with EndsWith.
            /// </summary>
            public const string xmlsigned              = ".signed.xml";
            /// <summary>
            /// Each of the four types has an _identifier, an _identifierDescription and an
            /// _identifierByDefault constant here, plus an Icon constant further down; adding a
            /// type means adding all four.
            /// </summary>
            public const string p7s_identifier         = "P7SFile.Dorrinix-Signer";
            public const string p7s_identifierDescription  = "PKCS #7 Signature";
            public const string p7s_identifierByDefault = "P7SFile";
            public const string p7m_identifier         = "P7MFile.Dorrinix-Signer";
            public const string p7m_identifierDescription = "PKCS #7 MIME Message";
            public const string p7m_identifierByDefault = "P7MFile";
            public const string tsr_identifier         = "TSRFile.Dorrinix-Signer";
            public const string tsr_identifierDescription = "TSP Response";
            /// <summary>
            /// The tsr and enc types have an empty _identifierByDefault, while p7s and p7m carry
            /// P7SFile and P7MFile, so code reading this group meets both forms.
            /// </summary>
            public const string tsr_identifierByDefault = "";
            public const string enc_identifier         = "Encrypted.Dorrinix-Signer";
            public const string enc_identifierDescription = "Encrypted file";
            public const string enc_identifierByDefault = "";
            /// <summary>
            /// Icons are bare file names; p7s and p7m both use Sign.ico, so those two types share
            /// one icon.
            /// </summary>
            public const string p7sIcon                = "Sign.ico";
            public const string p7mIcon                = "Sign.ico";
            public const string tsrIcon                = "Tsr.ico";
            public const string encIcon                = "Encrypt.ico";
            /// <summary>
            /// These tokens begin with a slash rather than a dot, so they are not extensions. Only
            /// their names tie them to signing, encryption and time-stamping; nothing here links
            /// them to those actions.
            /// </summary>
            public const string AllFilesSign           = "/s";
            public const string AllFilesEncrypt        = "/e";
            public const string AllFilesTimeStamp      = "/t";
        }

        /// <summary>
        /// User-visible texts: one shared caption, then message, menu and control texts, mostly as
        /// _BG/_ENG pairs of the same text. Several of them are fragments that read correctly only
        /// when joined with other text.
        /// </summary>
        public struct Messages
        {
            /// <summary>
            /// The only message here with a single, language-independent value.
            /// </summary>
            public const string CaptionMsg             = "Dorrinix - Tool";
            public const string NoCertSelected_BG      = "Не сте избрали удостоверение.";
            public const string NoCertSelected_ENG     = "No selected certificate";
            /// <summary>
            /// Both variants contain the literal token %file%, which nothing here replaces; unless
            /// it is replaced with the file name, for example with string.Replace, the token is
            /// shown as is. The _BG text breaks the line with \n, the _ENG text does not.
            /// </summary>
            public const string FileForWriteExist_BG   = "Файлът \"%file%\" вече съществува,\nискате ли да презапишете съдържанието на предишния файл?";
            public const string FileForWriteExist_ENG  = "File \"%file%\" already exist. Do you want to replace it?";
            /// <summary>
            /// The 91MB limit is written into both texts, matching MaxMBFileLenght but not read
            /// from it, so the two must be changed together.
            /// </summary>
            public const string FileSignAbortToLarge_BG  = "Подписването е прекратено, причина: Файлът е прекалено голям.\nМаксималната големина на файл за подписване е 91MB.";
            public const string FileSignAbortToLarge_ENG = "File for sing is to large. Max file lenght is 91MB.";
            /// <summary>
            /// Texts ending in a colon and a space, like these, are prefixes: alone they end
            /// mid-sentence and read correctly only with a file name after them.
            /// </summary>
            public const string SignedFileSavedInDir_BG = "Файлът е подписан: ";
            public const string SignedFileSavedInDir_ENG = "File is signed: ";
            public const string UnsignedFileSaved_BG  = "Съдържанието на подписания файл е записано: ";
            public const string UnsignedFileSaved_ENG = "Signature content is saved in: ";
            public const string TsResponseIsNotValide_BG = "Неуспешна валидация.";
            public const string TsResponseIsNotValide_ENG = "Verification: FAILED";
            public const string TsResponseIsValide_BG = "Валидацията е успешна.";
            public const string TsResponseIsValide_ENG = "Verification success";
            public const string PrcComplete_BG         = "Процесът завърши успешно.";
            public const string PrcComplete_ENG        = "Operation complete.";
            public const string EmptyFileDeny_BG       = "Грешка: Файлът избран от Вас е празен.";
            public const string EmptyFileDeny_ENG      = "Error, file is empty.";
            public const string CertIsValid_BG         = "Валидно удостоверение";
            public const string CertIsValid_ENG        = "Valid certificate";
            public const string CertIsNotValid_BG      = "Удостоверението е невалидно";
            public const string CertIsNotValid_ENG     = "Certificate is not valid";
            /// <summary>
            /// Unlike the signing message, this pair and FileDecrAbortToLarge leave out the limit
            /// and end with a trailing space, so the number has to be appended, for example from
            /// MaxMBEncryptFileLenght.
            /// </summary>
            public const string FileEncrAbortToLarge_BG  = "Криптирането е прекратено, причина: Файлът е прекалено голям.\nМаксималната големина на файла може да е ";
            public const string FileEncrAbortToLarge_ENG = "File for encrypting is to large. Max file lenght is ";
            public const string EncryptedFileSavedInDir_BG = "Файлът е криптиран: ";
            public const string EncryptedFileSavedInDir_ENG = "File is encrypted: ";
            public const string FileDecrAbortToLarge_BG  = "Декриптирането е прекратено, причина: Файлът е прекалено голям.\nМаксималната големина на файла може да е ";
            public const string FileDecrAbortToLarge_ENG = "File for decrypting is to large. Max file lenght is ";
            public const string DecryptedFileSavedInDir_BG = "Файлът е декриптиран: ";
            public const string DecryptedFileSavedInDir_ENG = "File is decrypted: ";

            /// <summary>
            /// Error prefixes ending in \n, so any reason appended after them starts on its own
            /// line.
            /// </summary>
            public const string ErrFileRead_BG         = "Грешка при опит да бъде прочетен файл, причина:\n";
            public const string ErrFileRead_ENG        = "Read file error:\n";
            public const string ErrFileWrite_BG        = "Грешка при опит да бъде записан файл, причина:\n";
            public const string ErrFileWrite_ENG       = "Write file error:\n";
            public const string ErrFileExist_BG        = "Грешка при опит да бъде достъпен файл, причина:\n";
            public const string ErrFileExist_ENG       = "File read error:\n";
            public const string ErrFileDelete_BG       = "Грешка при опит да бъде изтрит файл, причина:\n";
            public const string ErrFileDelete_ENG      = "File can't be deleted:\n";
            /// <summary>
            /// Phrased as a yes/no question, so it fits a dialog with yes and no answers rather
            /// than a plain notice.
            /// </summary>
            public const string ErrConfFileIsCorrupt_BG = "Конфигурациония файл е с некоректно съдържание, желаете ли да бъде презаписан?";
            public const string ErrConfFileIsCorrupt_ENG = "Configuration file is incorrect. Do you want to reset it?";
            public const string ErrProcessTerm_BG      = "Процеса е прекратен неочаквано, причина:\n";
            public const string ErrProcessTerm_ENG     = "Process is terminated:\n";
            public const string ErrTsaResponseIsInvalid_BG = "Невалиден TimeStamp отговор.";
            public const string ErrTsaResponseIsInvalid_ENG = "Invalid TimeStamp response.";
            public const string ErrTsaRequestIsInvalid_BG = "Невалидна TimeStamp заявка.";
            public const string ErrTsaRequestIsInvalid_ENG = "Invalid TimeStamp request.";
            public const string ErrCrlLinkNotFound_BG  = "Не е намерен \"http\" линк към CRL в избраното от Вас удостоверение.";
            public const string ErrCrlLinkNotFound_ENG = "Not found \"http\" link for download of CRL in this certificate.";
            public const string ErrCrlIsInvalid_BG     = "Сваления от сайта на Доставчика CRL е с некоректен формат и не може да бъде зареден.";
            public const string ErrCrlIsInvalid_ENG    = "Downloadet CRL is not correct.";
            /// <summary>
            /// Another prefix ending in \n; the reason goes after it, as with the ErrFile texts.
            /// </summary>
            public const string ErrCtlGetPrcTerminated_BG = "Процеса по зареждане на CRL от сайта на ДУУ е прекратен неочаквано, причина:\n";
            public const string ErrCtlGetPrcTerminated_ENG = "Process for load CRL from http link is terminated:\n";
            public const string ErrCrlIsAnother_BG     = "Удостоверението за валидация и заредения CRL не са издадени от един и същ ДУУ.\nОперацията е прекратена.";
            public const string ErrCrlIsAnother_ENG    = "Certificate for validation and loadet CRL is issued from different CA.\nProcess over certificate validation is terminated.";
            /// <summary>
            /// Contains the token %CRLPATH% inside escaped quotes and ends with a colon and a
            /// space. The token needs replacing with the CRL location, and the error text belongs
            /// after the end.
            /// </summary>
            public const string ErrCrlDownload_BG      = "При опит да бъде зареден CRL от:\n\"%CRLPATH%\"\nе възникнала следната грешка: ";
            public const string ErrCrlDownload_ENG     = "Error downloading CRL from:\n\"%CRLPATH%\"\nError message is: ";
            /// <summary>
            /// ErrFileAssociate and ErrContextMenuReg also end in \n, so a reason placed after them
            /// starts on a new line.
            /// </summary>
            public const string ErrFileAssociate_BG    = "Грешка при асоциирането на файловете:\n";
            public const string ErrFileAssociate_ENG   = "File association error:\n";
            public const string ErrContextMenuReg_BG   = "Грешка при регистриране на програмата в контекстото меню:\n";
            public const string ErrContextMenuReg_ENG  = "Context menu registration error:\n";
            public const string ErrNoSelvaliaCerts_BG   = "Няма намерени удостоверения издадени от Dorrinix";
            public const string ErrNoSelvaliaCerts_ENG  = "Not foundet Dorrinix certificates.";
            public const string ErrSignatureFiled_BG   = "Проверката на подписаното съдържание е неуспешна.";
            public const string ErrSignatureFiled_ENG  = "Verification of the signed PKCS #7 failed.";
            public const string ErrCertStoreIsChanged_BG = "Операцията е прекратена, хранилището с удостоверенията е било променено.";
            public const string ErrCertStoreIsChanged_ENG = "Opertaion terminated, personal certificate store is changed.";
            public const string ErrXmlIsInvalid_BG     = "Невалиден формат на XML файл, описание:\n";
            public const string ErrXmlIsInvalid_ENG    = "File is not valid XML format, description:\n";
            public const string ErrDetachedMissing_BG  = "Не може да бъде намерен файла принадлежащ към зададената от Вас сигнатура.";
            public const string ErrDetachedMissing_ENG = "Missing signature detached content.";

            /// <summary>
            /// Texts for controls and menus follow. Each name carries a short prefix such as btn,
            /// lnk, mnu, grp, lbl, chk, rdo or txt, and the _BG and _ENG constants of one name hold
            /// the same text in two languages.
            /// </summary>
            public const string btnCancel_BG            = "Затвори";
            public const string btnCancel_ENG           = "Close";
            public const string lnkCertView_BG          = "Виж Удостоверението:";
            public const string lnkCertView_ENG         = "Certificate:";
            public const string mnuFile_BG              = "Подписване";
            public const string mnuFile_ENG             = "Sign";
            public const string mnuCrypto_BG            = "Криптиране";
            public const string mnuCrypto_ENG           = "Encryption";
            public const string mnuEncrypt_BG           = "Криптиране на файл";
            public const string mnuEncrypt_ENG          = "File Encrypt";
            public const string mnuDecrypt_BG           = "Декриптиране на файл";
            public const string mnuDecrypt_ENG          = "File Decrypt";
            public const string mnuSignature_BG         = "Подписване";
            public const string mnuSignature_ENG        = "Signatures";
            public const string mnuSign_BG              = "Подписване";
            public const string mnuSign_ENG             = "Sign";
            public const string mnuSignVerify_BG        = "Проверка";
            public const string mnuSignVerify_ENG       = "Verify";
            public const string mnuSignPkcs7_BG         = "Подписване на файл";
            public const string mnuSignPkcs7_ENG        = "Sign file";
            public const string mnuVerifyPkcs7_BG       = "Проверка на подписан файл";
            public const string mnuVerifyPkcs7_ENG      = "Verify signed file";
            public const string mnuSignXML_ENG          = "Sign XML";
            public const string mnuSignXML_BG           = "Подписване на XML";
            public const string mnuVerSignedXML_ENG     = "Verify signed XML";
            public const string mnuVerSignedXML_BG      = "Проверка на подписан XML";
            public const string mnuCertCheck_BG         = "Валидност на удост.";
            public const string mnuCertCheck_ENG        = "Cert. verification";
            public const string mnuCheckInCRL_BG          = "Проверка на удостоверение по CRL";
            public const string mnuCheckInCRL_ENG         = "Certificate verification by CRL";
            public const string mnuTsaReq_BG            = "Генериране на TimeStamp";
            public const string mnuTsaReq_ENG           = "Generate TimeStamp";
            public const string mnuTsaVerify_BG         = "Проверка на TimeStamp";
            public const string mnuTsaVerify_ENG        = "Check TimeStamp";
            public const string mnuConfig_BG            = "Настройки";
            public const string mnuConfig_ENG           = "Program Setup";
            public const string mnuAbout_BG             = "За програмата";
            public const string mnuAbout_ENG            = "About";

            /// <summary>
            /// Group captions such as these begin and end with a space; trimming them changes the
            /// text shown.
            /// </summary>
            public const string grpbGetCert_BG            = " Подписване: ";
            public const string grpbGetCert_ENG           = " Signing: ";
            public const string lblCertSelect_BG          = "Изберете удостоверение:";
            public const string lblCertSelect_ENG         = "Choose certificate:";
            public const string lblCertValidPeriod_BG     = "Период на валидност:";
            public const string lblCertValidPeriod_ENG    = "Period validity:";
            public const string lblCertSerialNumber_BG    = "Сериен номер:";
            public const string lblCertSerialNumber_ENG   = "Serial Number:";
            public const string lblCertDN_BG              = "Публична част:";
            public const string lblCertDN_ENG             = "Subject name:";
            public const string btnSign_BG                = "Подпиши";
            public const string btnSign_ENG               = "Sign";
            /// <summary>
            /// FileDialogForm texts begin with a comma and a space, so they read correctly only as
            /// a suffix joined to some other leading text.
            /// </summary>
            public const string FileDialogForm2_BG        = ", Файл за подписване...";
            public const string FileDialogForm2_ENG       = ", File for signing...";
            public const string chkTS_BG                  = "Подпиши и завери с Timestamp";
            public const string chkTS_ENG                 = "Sign with TimeStamp";
            public const string grpSignatureType_BG       = "Начин на подписване:";
            public const string grpSignatureType_ENG      = "Sinature type:";
            public const string rdoSignAttached_BG        = "Вграден подпис *p7m";
            public const string rdoSignAttached_ENG       = "Attached signature *p7m";
            public const string rdoSignDetached_BG        = "Отделен от подпис *p7s";
            public const string rdoSignDetached_ENG       = "Detached signature *p7s";

            public const string grpCert_BG                = " Информация за удостоверението: ";
            public const string grpCert_ENG               = " Certificate details: ";
            public const string lblCertValid_BG           = "Проверка на удостоверение:";
            public const string lblCertValid_ENG          = "Certificate verification:";
            public const string lblSerNum_BG              = "Сериен номер:";
            public const string lblSerNum_ENG             = "Serial Number:";
            public const string lblPeriod_BG              = "Период на валидност:";
            public const string lblPeriod_ENG             = "Period validity:";
            public const string lblDN_BG                  = "Публична част:";
            public const string lblDN_ENG                 = "Subject name:";
            public const string lblSignersCount_BG        = "Брой подписали:";
            public const string lblSignersCount_ENG       = "Number of signers:";
            public const string grpCommon_BG              = " Информация за подписания файл: ";
            public const string grpCommon_ENG             = " Signed file details: ";
            public const string lblFileName_BG            = "Зареденият файл е:";
            public const string lblFileName_ENG           = "File:";
            public const string lblSignature_BG           = "Проверка:";
            public const string lblSignature_ENG          = "Signature valdity:";
            public const string btnCheckFile_BG           = "Подписан файл";
            public const string btnCheckFile_ENG          = "Signed file";
            public const string btnEncode_BG              = "Запис";
            public const string btnEncode_ENG             = "Save";
            public const string btnRun_BG                 = "Преглед";
            public const string btnRun_ENG                = "Preview";
            public const string FileDialogForm3_BG        = ", Подписан файл...";
            public const string FileDialogForm3_ENG       = ", Signed file...";

            /// <summary>
            /// Result texts for a signature check, one pair for each outcome.
            /// </summary>
            public const string lblResSignature_InvalidSignature_BG = "Не е коректно подписан";
            public const string lblResSignature_InvalidSignature_ENG = "Invalid signature";
            public const string lblResSignature_ValidSignature_BG = "Коректно подписан";
            public const string lblResSignature_ValidSignature_ENG = "Valid signature";

            /// <summary>
            /// These texts cover expiry only, unlike the TxtCertValid texts further down, which
            /// also cover revocation.
            /// </summary>
            public const string lblResCertValid_CertIsValid_BG = "Удостоверението не е изтекло";
            public const string lblResCertValid_CertIsValid_ENG = "Certificate is not expired";
            public const string lblResCertValid_CertIsNotValid_BG = "Удостоверението е изтекло";
            public const string lblResCertValid_CertIsNotValid_ENG = "Certificate is expired";

            public const string lblCertInfo_BG              = "Проверка на удост.:";
            public const string lblCertInfo_ENG             = "Cert. verification:";
            public const string txtCertInfo_BG = "Удостоверението може да бъде проверено на сайта на Доставчика, който го е издал.";
            public const string txtCertInfo_ENG = "The Certification-Service-Provider's site that issued the certificate, enables applications to determine the revocation status of a certificate.";

            public const string grpConfigMsg_BG           = " Конфигурация на програмата: ";
            public const string grpConfigMsg_ENG          = " Setup program: ";
            public const string lblTSAserver_BG           = "TimeStamp сървър:";
            public const string lblTSAserver_ENG          = "TimeStamp server:";
            public const string lblLahgSel_BG             = "Избор на език:";
            public const string lblLahgSel_ENG            = "Change language:";
            public const string chkFileAssociation_BG     = "Асоцииране на файловете и добавяне на контекстно меню";
            public const string chkFileAssociation_ENG    = "File association and add program to context menu";
            public const string lblHttpProxy_BG           = "HTTP Прокси сървър:";
            public const string lblHttpProxy_ENG          = "HTTP Proxy Server:";
            public const string txtProxy_BG = "Взима се автоматично от настройките на Internet Explorer";
            public const string txtProxy_ENG = "Get proxy configuration from Internet Explorer";
            public const string btnSave_BG                = "Запиши";
            public const string btnSave_ENG               = "Save";

            public const string grpTSAresp_BG             = " Проверка на TimeStamp отговор: ";
            public const string grpTSAresp_ENG            = " Verification of TimeStamp response: ";
            public const string btnLoad_BG                = "Зареди";
            public const string btnLoad_ENG               = "Load response";
            public const string btnValidate_BG            = "Валидирай";
            public const string btnValidate_ENG           = "Verification";
            public const string lblTimeStamp_BG            = "Заверено време:";
            public const string lblTimeStamp_ENG           = "TimeStamp:";
            public const string lblIssuer_BG               = "Информация за издателя:";
            public const string lblIssuer_ENG              = "Issuer details:";
            public const string lnkDetails_BG             = "Детайли...";
            public const string lnkDetails_ENG            = "Details...";
            public const string FileDialogForm5_BG        = ", Файл с отговор за време...";
            public const string FileDialogForm5_ENG       = ", TimeStamp response file...";
            public const string FileDialogForm5a_BG       = ", Файл за валидиране...";
            public const string FileDialogForm5a_ENG      = ", File for verification...";

            public const string lblPolicyID_BG            = "Политика OID:";
            public const string lblPolicyID_ENG           = "Policy OID:";
            public const string lblHashOID_BG             = "Хеш алг. OID:";
            public const string lblHashOID_ENG            = "Hash Algorithm OID:";
            public const string lblHashAlgName_BG         = "Име на хеш алг.:";
            public const string lblHashAlgName_ENG        = "Hash Algorithm Name:";
            public const string lblMsgBase64_BG           = "Съобщение в Base64:";
            public const string lblMsgBase64_ENG          = "Message data in Base64:";
            public const string lblMsgHex_BG              = "Съобщение в шестн. вид:";
            public const string lblMsgHex_ENG             = "Message data in HEX:";

            public const string grpTsaRequest_BG          = " Генериране на TimeStamp: ";
            public const string grpTsaRequest_ENG         = " TimeStamp Generate: ";
            public const string lblFile_BG                = "Избран файл:";
            public const string lblFile_ENG               = "Selected file:";
            public const string lblTsaReqFile_BG          = "Име на TimeStamp заявката:";
            public const string lblTsaReqFile_ENG         = "TimeStamp request file:";
            public const string lblTsaResp_BG             = "Име на TimeStamp отговора:";
            public const string lblTsaResp_ENG            = "TimeStamp response file:";
            public const string btnGenerate_BG            = "TimeStamp";
            public const string btnGenerate_ENG           = "TimeStamp";
            public const string FileDialogForm6_BG        = ", Файл за удостоверяване...";
            public const string FileDialogForm6_ENG       = ", File for TimeStamping...";
            public const string btnGetFile_BG             = "Зареди файл";
            public const string btnGetFile_ENG            = "Load file";
            public const string lnkTsHelp_BG              = "Информация за TimeStamp";
            public const string lnkTsHelp_ENG             = "Help info for TimeStamp";
            /// <summary>
            /// The help texts carry fixed \n breaks, so their line width is set here rather than by
            /// whatever shows them.
            /// </summary>
            public const string lnkHelpTimeStamp_BG       = "TimeStamp удостоверява дата и час на представяне на хеш-идентификатор \nна подписан електронен документ. Удостоверението за време има сериен номер, \nсертифицира точната дата и час, в който клиентският електронен документ е \nрегистриран в TimeStamp сървъра на Доставчика.";
            public const string lnkHelpTimeStamp_ENG      = "TimeStamp certifies the date and time of hash identificator of a signed \ndocument. The time certificate has a serial number, certified precise date \nand time when the client's electronic document is registered with the TimeStamp \nserver of the CA.";

            /// <summary>
            /// Verbatim @ strings: in them a backslash is kept literally and \n would not become a
            /// line break. These strings contain neither, so @ changes nothing in their value.
            /// </summary>
            public const string FileDialogGetCertForm8_BG = @", Зареди удостоверение";
            public const string FileDialogGetCertForm8_ENG = @", Load certificate";
            public const string FileDialogGetCrlForm8_BG  = @", Зареди CRL";
            public const string FileDialogGetCrlForm8_ENG = @", Load CRL";
            public const string FileDialogSaveCRLForm8_BG = @", Запази CRL...";
            public const string FileDialogSaveCRLForm8_ENG = @", Save As CRL...";

            public const string TxtCertValidExpire_BG      = "Изтекло удостоверение";
            public const string TxtCertValidExpire_ENG     = "Certificate is expired";
            /// <summary>
            /// Ends with a word and a space, so a revocation date is expected after it.
            /// </summary>
            public const string TxtCertValidIsNotValid_BG  = "Прекратено удост. на ";
            public const string TxtCertValidIsNotValid_ENG = "Revoked cert. on ";
            public const string TxtCertValidIsValid_BG     = @"Удостоверението е валидно";
            public const string TxtCertValidIsValid_ENG    = @"Certificate is valid";

            public const string grpCertGetFrom_BG         = "Зареждане на удостоверение за валидация от:";
            public const string grpCertGetFrom_ENG        = "Certificate for validation loading from:";
            public const string grpCrlGetFrom_BG          = "Зареждане на CRL от:";
            public const string grpCrlGetFrom_ENG         = "CRL loading from:";
            public const string lnkCrlHelp_BG             = "Информация за CRL";
            public const string lnkCrlHelp_ENG            = "Help info for CRL";
            public const string rdoCrlFromFile_BG         = "Файл";
            public const string rdoCrlFromFile_ENG        = "File";
            public const string rdoCrlGetOnline_BG        = "Сайта на ДУУ";
            public const string rdoCrlGetOnline_ENG       = "Online from http";
            public const string grpCrl_BG                 = "CRL:";
            public const string grpCrl_ENG                = "CRL:";
            public const string lblCrlPeriod_BG           = "Зареди CRL от:";
            public const string lblCrlPeriod_ENG          = "CRL information:";
            /// <summary>
            /// These end with three spaces, a gap before whatever date follows them.
            /// </summary>
            public const string txtCrlPeriodNextUpdate_BG = "Следващо обновяване:   ";
            public const string txtCrlPeriodNextUpdate_ENG = "Next update:   ";
            public const string txtCrlPeriodIssued_BG     = "Публикуван:   ";
            public const string txtCrlPeriodIssued_ENG    = "Publicated date:   ";
            public const string lnkCrlSave_BG             = "Запази CRL";
            public const string lnkCrlSave_ENG            = "Save CRL";
            public const string lblCertGetFrom_BG         = "Зареди удост. от:";
            public const string lblCertGetFrom_ENG        = "Get certificate from:";
            public const string grpCertDetails_BG         = "Удостоверение:";
            public const string grpCertDetails_ENG        = "Certificate:";
            public const string rdoBtnCertFile_BG         = "Файл";
            public const string rdoBtnCertFile_ENG        = "File";
            public const string rdoBtnCertStore_BG        = "Хранилището с удост.";
            public const string rdoBtnCertStore_ENG       = "Certificate store";
            public const string btnCheck_BG               = "Проверка";
            public const string btnCheck_ENG              = "Check";
            public const string btnGetCert_ENG            = "Load cert.";
            public const string lblCheckChain_BG          = "Удостоверителна верига:";
            public const string lblCheckChain_ENG         = "Certificate chain:";
            /// <summary>
            /// Chain-building results, one pair for each outcome.
            /// </summary>
            public const string TxtCheckChainBuild_BG     = "Изградена успешно";
            public const string TxtCheckChainBuild_ENG    = "Build success";
            public const string TxtCheckChainFailed_BG    = "Удост. верига не е изградена";
            public const string TxtCheckChainFailed_ENG   = "Failed to build chain";
            public const string lnkHelpCRL_BG             = "CRL (certificate revocation lists) е списък на анулираните или \nвремено спрените удостоверения издадени от ДУУ, които са с \nпреустановено действие или са анулирани преди изтичане на срока им на \nвалидност. В него детайлно се посочва името на удостоверяващата \n организация издала удостоверението, датата на публикуване на списъка, \nдатата на следващото обновяване на същия, серийните номера на \naнулираните удостоверения и времето на включването им в списъка.";
            public const string lnkHelpCRL_ENG            = "CRL (Certificate revocation list) is a list of revoked or \ntemporarily not valid certificates which before their validity \nexpires. The CRL contains the CA name, date of issue, date of the \nnext CRL update, serial numbers of all revoked certificates and \ntheir revocation date.";
            /// <summary>
            /// XML signing and checking texts; the group captions keep the leading and trailing
            /// spaces used by the other group captions.
            /// </summary>
            public const string grpbSignXML_BG           = " Подписване на XML: ";
            public const string grpbSignXML_ENG          = " XML signing: ";
            public const string grpXmlCommon_BG           = " Информация за подписания XML файл: ";
            public const string grpXmlCommon_ENG          = " Signed XML file details: ";
            public const string btnCheckXmlFile_BG        = "Подписан XML файл";
            public const string btnCheckXmlFile_ENG       = "Signed XML file";

            /// <summary>
            /// Encryption and decryption texts; FileDialogForm11 and FileDialogForm12 follow the
            /// same comma-prefixed form as the other dialog suffixes.
            /// </summary>
            public const string grpbEncCert_BG            = "Криптиране:";
            public const string grpbEncCert_ENG           = "File encryption:";
            public const string btnEncrypt_BG             = "Криптирай файл";
            public const string btnEncrypt_ENG            = "Encrypt file";
            public const string FileDialogForm11_BG       = ", файл за криптиране";
            public const string FileDialogForm11_ENG      = ", file for encryption";
            public const string grpStoreSelect_BG         = "Избор на хранилище за удостоверения:";
            public const string grpStoreSelect_ENG        = "Certificate store select:";
            public const string rdoStoreMy_BG             = "Персонално хранилище";
            public const string rdoStoreMy_ENG            = "My certificate store";
            public const string rdoStoreOther_BG          = "Хранилище за други удостоверения";
            public const string rdoStoreOther_ENG         = "Other people certificate store";
            public const string grpDecrypt_BG             = "Декриптиране:";
            public const string grpDecrypt_ENG            = "File decryption:";
            public const string lblEncrFile_BG            = "Криптиран файл:";
            public const string lblEncrFile_ENG           = "Encrypted file:";
            public const string lblAlgName_BG             = "Криптиращ алгоритъм:";
            public const string lblAlgName_ENG            = "Algorithm name:";
            public const string btnDecryptFile_BG         = "Декриптирай файл";
            public const string btnDecryptFile_ENG        = "Decrypting file";
            public const string btnFileInput_BG           = "Криптиран файл";
            public const string btnFileInput_ENG          = "Encrypted file";
            public const string FileDialogForm12_BG       = ", файл за декриптиране";
            public const string FileDialogForm12_ENG      = ", file for decryption";
        }
    }
}
