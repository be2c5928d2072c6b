/*
 * Builds a PDF risk assessment report from two inputs: a score card file of "key:value;" entries
 * and an XML list of assessments. In licensed or demo mode it then swaps the report for a
 * password-protected copy. generateComplicaneReport drives the whole run. It picks company details
 * by license state and opens an iTextSharp document. It calls scoreFinalReport to turn the card
 * into a rounded percentage, which is stored as MSP_LAST_SCORE and chooses the overall score
 * image. It lays out the fixed sections, then adds one findings table for each XML assessment
 * whose id has a value other than "0" in the card. After the document and its stream are closed,
 * AddPageNumbers rewrites the file in place, EncryptSupportingDocument writes the encrypted copy,
 * and the plain file is deleted. The license, licenseScheme and IsLicensed fields set during
 * generation are read again by AddPageNumbers, and reportTimeStamp, fixed when the object is
 * built, names both output files and dates the page headers.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using iTextSharp;
using iTextSharp.text;
using iTextSharp.text.pdf;
using System.Xml;
using Font = iTextSharp.text.Font;

namespace MelneVia
{
    /// <summary>
    /// Each instance is meant to produce one report. The timestamp field is set once at
    /// construction and the license fields are set once per generation, and all of them are read
    /// across methods. A second report from the same instance therefore gets the same file names,
    /// and FileMode.Create overwrites the first.
    /// </summary>
    class Report_BuildCompliance
    {
        //SET DEFAULTS
        private bool IsLicensed;
        private RegistryReadWrite regReadWrite = new RegistryReadWrite();
        /// <summary>
        /// Receives the scoring trace: one line for each flagged key, then the raw total, the count
        /// of flagged keys and the final percentage.
        /// </summary>
        private WriteToDebug writeDebug = new WriteToDebug();
        /// <summary>
        /// The single source of settings in this class. It supplies the install root (MSP_LOG),
        /// company details, image file names, the officer name and the stored PDF password. It also
        /// receives MSP_LAST_SCORE after scoring and LAST_COMPLIANCE after encryption.
        /// </summary>
        private WorkWithRegistry getSetRegValues = new WorkWithRegistry();
        /// <summary>
        /// license holds the raw string from isValidLicense. licenseScheme becomes "", "demo" or
        /// "full" and decides at the end whether the report is encrypted. AddPageNumbers reads
        /// license again, so it must run after generateComplicaneReport has set it.
        /// </summary>
        private string licenseScheme, license;
        /// <summary>
        /// Captured when the object is constructed, not when a report is generated. The plain file
        /// name, the encrypted file name and the page header date all come from this one value,
        /// which keeps the plain and encrypted names paired.
        /// </summary>
        private DateTime reportTimeStamp = DateTime.Now;
        /// <summary>
        /// Underscores and a dash replace '/' and ':' because Windows does not allow those
        /// characters in file names. This pattern goes into both report file names.
        /// </summary>
        private string reportFormat = "MM_dd_yyyy-HH_mm";
        /// <summary>
        /// Used only for the "Report Date:" header text stamped on each page, where slashes are
        /// harmless.
        /// </summary>
        private string reportFormatHeader = "MM/dd/yyyy";

        //
        // This methods accepts the log file and returns
        // final number to plug into the image which 
        // is displayed on the front page of the report
        //
        public double scoreFinalReport(string reportScoreCard)
        {
            // Works in three steps for each index from 0 to 36. It maps the index to a card key
            // that ends in ':', reads that key's value from the card, and adds a fixed weight when
            // the value is any text other than "0". Every flagged key raises both score and
            // numberOfItemsFound. After the loop the total is scaled to a rounded percentage,
            // which is stored and returned. Because the card is searched as one flat string, a key
            // that appears twice counts once, using its first occurrence.
            writeDebug.writeToDebug(" ================ Generating Final Combined Score ================"); 
            //
            //DEFAULTS
            double score = 0;
            string value = "";
            int numberOfItemsFound = 0;
            
            //
            //LETS FORMAT THE STRING A BIT
            reportScoreCard = "  " + reportScoreCard;

            //
            //These are assessment id's coming from the log
            //if they are greater than 0, then we found a
            //offense
            for (int i = 0; i < 37; i++)
            {
                // The index switch is an ordered table of 37 keys. Each key keeps its trailing
                // colon, so a key that is a prefix of another matches only its own entry. For
                // example, "no_firewall_utilized:" cannot match inside
                // "no_firewall_utilized_mid:". To add a check, add a case here, raise the loop
                // bound, and add a weighted case in the second switch below.
                string offense;
               switch (i)
                {
                    case 0:
                        offense = "wifi_not_secure:";
                        break;
                    case 1:
                        offense = "user_password_not_set_to_expire:";
                        break;
                    case 2:
                        offense = "user_guest_account_is_enabled:";
                        break;
                    case 3:
                        offense = "user_login_30_days:";
                        break;
                    case 4:
                        offense = "missing_miscrosoft_patches:";
                        break;
                    case 5:
                        offense = "screen_lock_status:";
                        break;
                    case 6:
                        offense = "screen_lock_time:";
                        break;
                    case 7:
                        offense = "localLoginPolicy:";
                        break;
                    case 8:
                        offense = "localLogoffPolicy:";
                        break;
                    case 9:
                        offense = "localAccountMgmtPolicy:";
                        break;
                    case 10:
                        offense = "localFilterPlatform:";
                        break;
                    case 11:
                        offense = "localHandleManipulation:";
                        break;
                    case 12:
                        offense = "MaxBadPasswordsAllowed:";
                        break;
                    case 13:
                        offense = "MinPasswordAge:";
                        break;
                    case 14:
                        offense = "PasswordComplexity:";
                        break;
                    case 15:
                        offense = "antimalware_not_on:";
                        break;
                    case 16:
                        offense = "antimalware_not_uptodate:";
                        break;
                    case 17:
                        offense = "computers_on_workgroup:";
                        break;
                    case 18:
                        offense = "wpa2_personal:";
                        break;
                    case 19:
                        offense = "ports_opened:";
                        break;
                    case 20:
                        offense = "home_version_detected:";
                        break;
                    case 21:
                        offense = "single_wifiband_detected:";
                        break;
                    case 22:
                        offense = "UserIsAdministrator:";
                        break;                                                
                    case 23:
                        offense = "shared_username_password:";
                        break;
                    case 24:
                        offense = "email_encryption_in_use:";
                        break;
                    case 25:
                        offense = "remote_access_enabled:";
                        break;
                    case 26:
                        offense = "backup_not_encrypted:";
                        break;
                    case 27:
                        offense = "guest_wifi:";
                        break;
                    case 28:
                        offense = "unsupported_OS:";
                        break;
                    case 29:
                        offense = "antimalware_not_found:";
                        break;
                    case 30:
                        offense = "server_unencrypted:";
                        break;
                    case 31:
                        offense = "MPMS_Store:";
                        break;
                    case 32:
                        offense = "MPMS_Password:";
                        break;
                    case 33:
                        offense = "MPMS_Schedule:";
                        break;
                    case 34:
                        offense = "Browser_Out_Of_Date:";
                        break;
                    case 35:
                        offense = "no_firewall_utilized:";
                        break;
                    case 36:
                        offense = "no_firewall_utilized_mid:";
                        break;
                    default:
                        offense = "nothing";
                        break;
                }

                // Reset for each key, so a value read for the previous key cannot decide whether
                // this key is flagged.
                value = "";
                // Substring takes up to 10 characters after the key, so the value must end with
                // ';' within them. A key missing from the card counts as "0", as in the findings.
                if (reportScoreCard.IndexOf(offense) >= 0)
                {
                    // Example: if the card contains "wifi_not_secure:2;", valueStart lands just
                    // after the colon. The slice is "2;" plus up to eight more characters, and
                    // cutting at the first ';' leaves "2". Math.Min keeps the slice inside the
                    // string when the key sits near the end of the card.
                    int valueStart = reportScoreCard.IndexOf(offense) + offense.Length;
                    value = reportScoreCard.Substring(valueStart, Math.Min(10, reportScoreCard.Length - valueStart));
                    // If there is no ';' in the slice, IndexOf returns -1 and Substring(0, -1)
                    // throws, which aborts the whole report build.
                    value = value.Substring(0, (value.IndexOf(";")));
                }
                else
                {
                    // An absent key gets "0", so it falls through the check below exactly like a
                    // key reported as zero.
                    value = "0";
                }
                // A text comparison, not a numeric one. Only the exact text "0" means not found,
                // so "00", " 0" or an empty value between ':' and ';' all count as a finding.
                if(value != "0"){
                    // Each case adds its weight to score and raises the count by one. The weights
                    // used are 100, 75, 56.25, 37.5, 25 and 12.5, all exactly representable in a
                    // double, so the running sum has no rounding error before the division below.
                    // A card that flags only user_guest_account_is_enabled and MinPasswordAge sums
                    // to 56.25 + 12.5 = 68.75.
                    switch (offense){
                        case "server_unencrypted:":
                                score = score + 100;
                                writeDebug.writeToDebug("\tFound: Server Not Encrypted: + 100 Points");
                                numberOfItemsFound = numberOfItemsFound + 1;
                            break;
                        case "unsupported_OS:":
                                score = score + 100;
                                writeDebug.writeToDebug("\tFound: Unsupported OS: + 100 Points");
                                numberOfItemsFound = numberOfItemsFound + 1;
                            break;
                        case "antimalware_not_found:":
                                score = score + 100;
                                writeDebug.writeToDebug("\tFound: No Anti Malware Found: + 100 Points");
                                numberOfItemsFound = numberOfItemsFound + 1;
                            break;
                        case "antimalware_not_on:":
                                score = score + 100;
                                writeDebug.writeToDebug("\tFound: Anti Malware Not Enabled: + 100 Points");
                                numberOfItemsFound = numberOfItemsFound + 1;
                            break;
                        case "antimalware_not_uptodate:":
                                score = score + 75;
                                writeDebug.writeToDebug("\tFound: Anti Malware Not Up To Date: + 75 Points");
                                numberOfItemsFound = numberOfItemsFound + 1;
                            break;
                        case "computers_on_workgroup:":
                                score = score + 12.5;
                                writeDebug.writeToDebug("\tFound: Computers on Workgroup: + 12.5 Points");
                                numberOfItemsFound = numberOfItemsFound + 1;
                            break;
                        case "user_password_not_set_to_expire:":
                                score = score + 100;
                                writeDebug.writeToDebug("\tFound: User Password Note Set To Expire: + 100 Points");
                                numberOfItemsFound = numberOfItemsFound + 1;
                            break;
                        case "user_guest_account_is_enabled:":
                                score = score + 56.25;
                                writeDebug.writeToDebug("\tFound: Guest Account Is Enabled: + 56.25 Points");
                                numberOfItemsFound = numberOfItemsFound + 1;
                            break;
                        case "no_firewall_utilized:":
                                score = score + 56.25;
                                writeDebug.writeToDebug("\tFound: No Firewall Enabled: + 56.25 Points");
                                numberOfItemsFound = numberOfItemsFound + 1;
                            break;
                        case "user_login_30_days:":
                                score = score + 37.5;
                                writeDebug.writeToDebug("\tFound: User has not logged in for 30+ days: + 37.5 Points");
                                numberOfItemsFound = numberOfItemsFound + 1;
                            break;
                        case "wifi_not_secure:":
                                score = score + 100;
                                writeDebug.writeToDebug("\tFound: Wi-Fi is not secure: + 100 Points");
                                numberOfItemsFound = numberOfItemsFound + 1;
                            break;
                        case "missing_miscrosoft_patches:":
                                score = score + 100;
                                writeDebug.writeToDebug("\tFound: Nodes are missing Microsoft Patches: + 100 Points");
                                numberOfItemsFound = numberOfItemsFound + 1;
                            break;
                        case "screen_lock_status:":
                                score = score + 37.5;
                                writeDebug.writeToDebug("\tFound: Screen Saver is not set to Lock: + 37.5 Points");
                                numberOfItemsFound = numberOfItemsFound + 1;
                            break;
                        case "screen_lock_time:":
                                score = score + 37.5;
                                writeDebug.writeToDebug("\tFound: Screen Saver timer is set to high: + 37.5 Points");
                                numberOfItemsFound = numberOfItemsFound + 1;
                            break;
                        case "localLoginPolicy:":
                                score = score + 37.5;
                                writeDebug.writeToDebug("\tFound: Login Audit Policy is not on: + 37.5 Points");
                                numberOfItemsFound = numberOfItemsFound + 1;
                            break;
                        case "localLogoffPolicy:":
                                score = score + 37.5;
                                writeDebug.writeToDebug("\tFound: Logoff Audit Policy is not on: + 37.5 Points");
                                numberOfItemsFound = numberOfItemsFound + 1;
                            break;
                        case "localAccountMgmtPolicy:":
                                score = score + 56.25;
                                writeDebug.writeToDebug("\tFound: Account Mgmt Audit Policy is not on: + 56.25 Points");
                                numberOfItemsFound = numberOfItemsFound + 1;
                            break; 
                        case "localFilterPlatform:":
                                score = score + 25;
                                writeDebug.writeToDebug("\tFound: Local Filter Audit Policy is not on: + 25 Points");
                                numberOfItemsFound = numberOfItemsFound + 1;
                            break; 
                        case "localHandleManipulation:":
                                score = score + 37.5;
                                writeDebug.writeToDebug("\tFound: Local Handle Manipulation Audit Policy is not on: + 37.5 Points");
                                numberOfItemsFound = numberOfItemsFound + 1;
                            break; 
                        case "MaxBadPasswordsAllowed:":
                                score = score + 56.25;
                                writeDebug.writeToDebug("\tFound: Maxium tries of bad passwords is allowed: + 56.25 Points");
                                numberOfItemsFound = numberOfItemsFound + 1;
                            break; 
                        case "MinPasswordAge:":
                                score = score + 12.5;
                                writeDebug.writeToDebug("\tFound: Minimum Password Age is less than 6: + 12.5 Points");
                                numberOfItemsFound = numberOfItemsFound + 1;
                            break; 
                        case "PasswordComplexity:":
                                score = score + 100;
                                writeDebug.writeToDebug("\tFound: Passowrd Complexity is not setup: + 100 Points");
                                numberOfItemsFound = numberOfItemsFound + 1;
                            break;
                        case "UserIsAdministrator:":
                                score = score + 37.5;
                                writeDebug.writeToDebug("\tFound: To many administrators on network: + 37.5 Points");
                                numberOfItemsFound = numberOfItemsFound + 1;
                            break;                                         
                        case "ports_opened:":
                            score = score + 37.5;
                            writeDebug.writeToDebug("\tFound: Dangerous TCP/UDP Ports are open: + 37.5 Points");
                            numberOfItemsFound = numberOfItemsFound + 1;
                            break;
                        case "home_version_detected:":
                            score = score + 56.25;
                            writeDebug.writeToDebug("\tFound: Micosoft 'HOME' Version is installed: + 56.25 Points");
                            numberOfItemsFound = numberOfItemsFound + 1;
                            break;
                        case "single_wifiband_detected:":
                            score = score + 37.5;
                            writeDebug.writeToDebug("\tFound: Single Wi-Fi Band Detected: + 56.25 Points");
                            numberOfItemsFound = numberOfItemsFound + 1;
                            break;
                        case "backup_not_encrypted:":
                            score = score + 100;
                            writeDebug.writeToDebug("\tFound: Backup is not encrypted: + 100 Points");
                            numberOfItemsFound = numberOfItemsFound + 1;
                            break;
                        case "remote_access_enabled:":
                            score = score + 37.5;
                            writeDebug.writeToDebug("\tFound: Remote Access is in use by organization: + 37.5 Points");
                            numberOfItemsFound = numberOfItemsFound + 1;
                            break;
                        case "email_encryption_in_use:":
                            score = score + 75;
                            writeDebug.writeToDebug("\tFound: Email encryption is not in use: + 75 Points");
                            numberOfItemsFound = numberOfItemsFound + 1;
                            break;
                        case "shared_username_password:":
                            score = score + 100;
                            writeDebug.writeToDebug("\tFound: Users share the same account within the organization: + 100 Points");
                            numberOfItemsFound = numberOfItemsFound + 1;
                            break;
                        case "guest_wifi:":
                            score = score + 37.5;
                            writeDebug.writeToDebug("\tFound: Guest WiFi is not secure or segregrataed: + 37.5 Points");
                            numberOfItemsFound = numberOfItemsFound + 1;
                            break;
                        case "wpa2_personal:":
                            score = score + 25;
                            writeDebug.writeToDebug("\tFound: wpa2_personal triggered: + 25 Points");
                            numberOfItemsFound = numberOfItemsFound + 1;
                            break;
                        case "MPMS_Store:":
                            score = score + 37.5;
                            writeDebug.writeToDebug("\tFound: MPMS_Store triggered: + 25 Points");
                            numberOfItemsFound = numberOfItemsFound + 1;
                            break;
                        case "MPMS_Password:":
                            score = score + 25;
                            writeDebug.writeToDebug("\tFound: MPMS_Password triggered: + 25 Points");
                            numberOfItemsFound = numberOfItemsFound + 1;
                            break;
                        case "MPMS_Schedule:":
                            score = score + 25;
                            writeDebug.writeToDebug("\tFound: MPMS_Schedule triggered: + 25 Points");
                            numberOfItemsFound = numberOfItemsFound + 1;
                            break;
                        case "MSP_CREDIT_PAY:":
                            score = score + 100;
                            writeDebug.writeToDebug("\tFound: MSP_CREDIT_PAY triggered: + 100 Points");
                            numberOfItemsFound = numberOfItemsFound + 1;
                            break;

                        case "no_firewall_utilized_mid:":
                            score = score + 25;
                            writeDebug.writeToDebug("\tFound: No Firewall Enabled (Mid Score): + 25 Points");
                            numberOfItemsFound = numberOfItemsFound + 1;
                            break;        
                        case "Browser_Out_Of_Date:":
                            score = score + 100;
                            writeDebug.writeToDebug("\tFound: Out Of Date Browser Versions triggered: + 100 Points");
                            numberOfItemsFound = numberOfItemsFound + 1;
                            break;                            
                    }
                }//END IF VALUE != 0
            }//END FOR LOOP
            // Closes the debug trace with the raw sum and the number of flagged keys. Both are
            // logged before the scaling below, so they can be checked against the per-key lines
            // above.
            writeDebug.writeToDebug(" ================ Final Combined Score Completed ================");
            writeDebug.writeToDebug("\tFinal Calculated Score:\t" + score.ToString());
            writeDebug.writeToDebug("\tFinal Offense Score:\t" + numberOfItemsFound.ToString());
            //
            //We change the score to accomodate
            //for different gauges
            double finalScore = Math.Round(((score / 2206.25) * 100), 0);
            // The line above divides the raw sum by 2206.25 and rounds. A raw score of 150 gives
            // 150 / 2206.25 × 100 ≈ 6.8, rounded to 7. If all 37 keys are flagged the sum is
            // 2131.25, giving ≈ 96.6, rounded to 97. Math.Round with no mode rounds an exact half
            // to the even integer. The result is stored here as text before it is returned.
            getSetRegValues.setRegistryKeys("MSP_LAST_SCORE", finalScore.ToString());
            writeDebug.writeToDebug("\tFINAL REPORT SCORING:\t" + finalScore.ToString());
            // The value is a whole number, so its ToString has no decimal point. The caller
            // depends on that to build an image file name such as "7.png".
            return finalScore;
        }

        /// <summary>
        /// Runs the pipeline in a fixed order: license and company details, score card read,
        /// document open, score, cover page, contents, introduction and method sections, score
        /// page, findings, closing text, close, stamping, then encryption. Each later step depends
        /// on an earlier file or field. AddPageNumbers needs the closed file and the license field,
        /// and encryption needs the stamped file. Nothing here catches exceptions, so a missing
        /// input file ends the build at that step.
        /// </summary>
        public void generateComplicaneReport(string val)
        {

            //
            // Support Registry for
            // any other registry keys for various versions
            string supportRegistry = "";
            // The six strings hold company name, street, city, state, zip and phone, in that
            // order. They are printed in the company block on the cover page.
            string newSupportRegistry2 = "";
            string newSupportRegistry3 = "";
            string newSupportRegistry4 = "";
            string newSupportRegistry5 = "";
            string newSupportRegistry6 = "";

            //
            // Let's check for license
            Authenticate_License isVaildLicense = new Authenticate_License();
            // isValidLicense returns a string with three recognised outcomes. "false" uses
            // built-in sample company details and skips encryption. "demo" reads the company from
            // settings and encrypts, but still limits the findings. Any other value, including
            // null, is treated as a full license.
            license = isVaildLicense.isValidLicense("no");
            if(license == "false") { //Default install
                // An empty scheme skips encryption at the end. In this mode the unencrypted file
                // with the "DEMO - " prefix is the final output, and LAST_COMPLIANCE is not
                // updated.
                licenseScheme = "";
                // IsLicensed false has three effects: it picks the "DEMO - " file name, puts
                // placeholder text in "Generated By", and cuts the findings section off after two
                // entries.
                this.IsLicensed = false; //We default our functions to know what function to run
                //
                ////Default company information (CAN BE CHANGED ONLY BY HARDCODING IT BY US, NOT OUR DEVELOPERS)
                supportRegistry = "Demo-Company, Inc";
                // Sample address lines shown on the cover page when no license is found. The
                // introduction text later still reads MSP_OFFICE_NAME from settings in every mode.
                newSupportRegistry2 = "1234 Demo Street";
                newSupportRegistry3 = "Los Angeles";
                newSupportRegistry4 = "CA";
                newSupportRegistry5 = "92692";
                newSupportRegistry6 = "714-555-5555";
            }else if(license == "demo"){ //Demo mode
                // Demo mode behaves as unlicensed for layout (two findings, placeholder officer),
                // but licenseScheme "demo" still sends the report through encryption. The
                // encrypted copy's name has no "DEMO" prefix.
                licenseScheme = "demo";
                this.IsLicensed = false; //We default our functions to know what function to run
                // Support Loads support
                supportRegistry = getSetRegValues.readRegistryKeyValues("MSP_OFFICE_NAME");
                // Each read fetches one named setting. Whatever text comes back is printed as-is
                // in the cover company block.
                newSupportRegistry2 = getSetRegValues.readRegistryKeyValues("MSP_OFFICE_ADDRESS");
                newSupportRegistry3 = getSetRegValues.readRegistryKeyValues("MSP_OFFICE_CITY");
                newSupportRegistry4 = getSetRegValues.readRegistryKeyValues("MSP_OFFICE_STATE");
                newSupportRegistry5 = getSetRegValues.readRegistryKeyValues("MSP_OFFICE_ZIP");
                newSupportRegistry6 = getSetRegValues.readRegistryKeyValues("MSP_OFFICE_PHONE");
            }else{ //License mode
                // Full mode is the only path that sets IsLicensed to true in this method. That
                // gives the full file name, the officer from settings, and every flagged finding.
                licenseScheme = "full";
                this.IsLicensed = true; //We default our functions to know what function to run
                // Support Loads support
                supportRegistry = getSetRegValues.readRegistryKeyValues("MSP_OFFICE_NAME");
                newSupportRegistry2 = getSetRegValues.readRegistryKeyValues("MSP_OFFICE_ADDRESS");
                newSupportRegistry3 = getSetRegValues.readRegistryKeyValues("MSP_OFFICE_CITY");
                newSupportRegistry4 = getSetRegValues.readRegistryKeyValues("MSP_OFFICE_STATE");
                newSupportRegistry5 = getSetRegValues.readRegistryKeyValues("MSP_OFFICE_ZIP");
                newSupportRegistry6 = getSetRegValues.readRegistryKeyValues("MSP_OFFICE_PHONE");                
            }
            //
            //Location of images
            string lang_installLoc = getSetRegValues.readRegistryKeyValues("MSP_LOG");
            
            //
            //Read file content.
            Bitmap reportHeader = MelneVia.Properties.Resources.Compliance_Head;
            
            // Read whole into memory from the Settings folder under MSP_LOG. File.ReadAllText
            // throws if the file is missing, before any PDF file has been created.
            string reportScoreCard = System.IO.File.ReadAllText(lang_installLoc + @"\Settings\PelreRenPro_mspsx.cfg");
 
            //
            //Location of images
            string lang_gaugeImg = lang_installLoc + @"\Settings\MSP_Img\gauge\";
            // Three image folders are used. gauge holds the fixed method images. pdf_img holds
            // per-finding score images named after each XML score value. final_score holds overall
            // images named after the computed percentage, so it needs a file for every value
            // scoreFinalReport can return.
            string lang_pdfImg = lang_installLoc + @"\Settings\MSP_Img\pdf_img\";
            string lang_finalScoreImg = lang_installLoc + @"\Settings\MSP_Img\final_score\";

            //
            //Create new document
            iTextSharp.text.Document doc = new iTextSharp.text.Document(iTextSharp.text.PageSize.Letter, 55, 55, 55, 55);
            // The page is Letter (612 × 792 points) with 55-point margins, so body content stays
            // between y = 55 and y = 737. AddPageNumbers later draws header and footer text at y =
            // 760 and y = 20, outside that area.
            string lang_docName;
            if (this.IsLicensed)
            {
                // The file goes into the Reports folder under MSP_LOG, e.g. "...Report
                // 05_07_2024-14_30.pdf" for the pattern in reportFormat. FileMode.Create below
                // overwrites a file created in the same minute.
                lang_docName = lang_installLoc + @"\Reports\HIPAA IT Security Risk Assessment Report " + reportTimeStamp.ToString(reportFormat) + @".pdf";
            }
            else
            {
                // Used in both unlicensed and demo modes. In demo mode this plain file is deleted
                // after encryption, so the prefix only survives in the unlicensed case.
                lang_docName = lang_installLoc + @"\Reports\DEMO - HIPAA IT Security Risk Assessment Report " + reportTimeStamp.ToString(reportFormat) + @".pdf";
            }
            
            //Create stream writer object to write the document
            var output = new FileStream(lang_docName, FileMode.Create);
            // GetInstance binds the writer to doc and output, so content added to doc streams into
            // the file. Nothing may be added before doc.Open on the next line.
            var writer = iTextSharp.text.pdf.PdfWriter.GetInstance(doc, output);
            // The score is computed right after Open, before any content is added. Its stored
            // MSP_LAST_SCORE value remains even if a later step of the build fails.
            doc.Open();

            //
            // Calculate the score
            double finalScore = scoreFinalReport(reportScoreCard);

            //Headers colors
            BaseColor headerColor = new iTextSharp.text.BaseColor(227, 108, 10);
            // All colors are RGB. The last four are reused in the findings tables for likelihood
            // and impact: red for Very High, orange for High, yellow for Medium, green for Low.
            // altColor is the gray used for label cells and for any other value.
            BaseColor seconarydHeaderColor = new iTextSharp.text.BaseColor(41, 81, 131);
            BaseColor altColor = new iTextSharp.text.BaseColor(207, 204, 204);
            BaseColor altColorRed = new iTextSharp.text.BaseColor(255, 0, 0);
            BaseColor altColorOrange = new iTextSharp.text.BaseColor(255, 192, 0);
            BaseColor altColorYellow = new iTextSharp.text.BaseColor(255, 255, 0);
            BaseColor altColorGreen = new iTextSharp.text.BaseColor(00, 176, 80);

            //Create fonts object (Font name, font size, font style, color)
            string lang_FontName = "Arial";
            // heading_Level1 is for numbered section titles and heading_Level1b for lettered
            // subsections. contentTextLevel1d (9 pt) is body text and 1e (8 pt) the cover
            // disclaimer. 1c labels the findings cells. contentTableHeading is the italic used for
            // contents sub-entries and the demo notice.
            Font heading_Level1 = FontFactory.GetFont(lang_FontName, 15, Font.BOLD, headerColor);
            Font heading_Level1b = FontFactory.GetFont(lang_FontName, 12, Font.BOLDITALIC, headerColor);
            Font contentTextLevel1_Title = FontFactory.GetFont(lang_FontName, 28, Font.BOLD, BaseColor.Black);
            Font contentTextLevel1_SubTitle = FontFactory.GetFont(lang_FontName, 20, Font.BOLD, seconarydHeaderColor);
            Font contentTextLevel1c = FontFactory.GetFont(lang_FontName, 10, Font.NORMAL, BaseColor.Black);
            Font contentTextLevel1d = FontFactory.GetFont(lang_FontName, 9, Font.NORMAL, BaseColor.Black);
            Font contentTextLevel1e = FontFactory.GetFont(lang_FontName, 8, Font.NORMAL, BaseColor.Black);
            Font contentTableHeading = FontFactory.GetFont(lang_FontName, 10, Font.ITALIC, BaseColor.Black);

            //Create paragraphs to fill the contents
            Paragraph newLine = new Paragraph("\r\n", contentTextLevel1_Title);

            //Create Title Page
            Paragraph titleParagraph = new Paragraph("\r\n\r\n", contentTextLevel1_Title);
            // Two blank lines at 28 pt act as top spacing that pushes the cover image down the
            // page.
            titleParagraph.Alignment = Element.ALIGN_CENTER;
            doc.Add(titleParagraph);

            //Lets add the logo
            iTextSharp.text.Image logoPAge1 = iTextSharp.text.Image.GetInstance(lang_installLoc + @"\Settings\MSP_Img\cover\" + getSetRegValues.readRegistryKeyValues("MSP_IMG_REPORT"));
            // The cover image file name comes from MSP_IMG_REPORT inside the cover folder.
            // GetInstance throws if that file does not exist.
            logoPAge1.Alignment = Element.ALIGN_CENTER;
            doc.Add(logoPAge1);

            //
            //Title
            Paragraph intialTitleParagraph = new Paragraph("HIPAA IT Security Risk Assessment Report\r\n\r\n", contentTextLevel1_Title);
            // Centred title followed by two blank lines at 28 pt, which separates it from the
            // company block below.
            intialTitleParagraph.Alignment = Element.ALIGN_CENTER;
            doc.Add(intialTitleParagraph);
            intialTitleParagraph.Clear(); //Clear the paragraph substance's

            // Do we have an image uploaed or are we using the default image?
            if (File.Exists(lang_installLoc + @"\Settings\MSP_Img\logo\" + getSetRegValues.readRegistryKeyValues("MSP_LOGO_IMG")) && getSetRegValues.readRegistryKeyValues("MSP_LOGO_IMG") != "PelreRen_logo.png")
            {                
                //Create Table
                PdfPTable table = new PdfPTable(2);
                // The two-column layout runs only when the logo file named by MSP_LOGO_IMG exists
                // and is not the default logo name checked in the condition. The logo sits on the
                // left and the company lines stack on the right. Equal 300/300 widths split the
                // 80% table in half.
                table.WidthPercentage = 80;
                table.HorizontalAlignment = Element.ALIGN_CENTER;
                table.SpacingAfter = 10f;
                float[] widths = new float[] { 300f, 300f };
                table.SetWidths(widths);

                // Let's center the image !!!!
                Bitmap imageUploaded = new Bitmap(lang_installLoc + @"\Settings\MSP_Img\logo\" + getSetRegValues.readRegistryKeyValues("MSP_LOGO_IMG"));
                // The Bitmap is opened only to read the pixel size. It is disposed at once, which
                // releases the file before iTextSharp opens the same path below.
                float imgWidth = imageUploaded.Width;
                float imgHeight = imageUploaded.Height;
                imageUploaded.Dispose();
                float imgHeightNew = 0;
                float imgWidthNew = 0;
                // Fits the logo within 100 wide or 75 high. The factor 1 − (w − 100)/w equals
                // 100/w. Examples: 400×200 becomes 100×50, 150×300 becomes 37.5×75, and 80×60 is
                // kept. Only the longer side is capped, so 120×110 becomes 100×91.7. A square
                // image goes to the height branch.
                if (imgWidth > imgHeight)
                {
                    if (imgWidth > 100)
                    {
                        imgWidthNew = 100;
                        // Height shrinks by the same ratio as width: for 400×200 the factor is 1 −
                        // 300/400 = 0.25, giving 50.
                        imgHeightNew = (1 - ((imgWidth - 100) / imgWidth)) * imgHeight;
                    }
                    else
                    {
                        imgWidthNew = imgWidth;
                        imgHeightNew = imgHeight;
                    }

                }
                else
                {
                    if (imgHeight > 75)
                    {
                        imgHeightNew = 75;
                        // Width shrinks by 75/h: for 150×300 the factor is 1 − 225/300 = 0.25,
                        // giving 37.5.
                        imgWidthNew = (1 - ((imgHeight - 75) / imgHeight)) * imgWidth;
                    }
                    else
                    {
                        imgWidthNew = imgWidth;
                        imgHeightNew = imgHeight;
                    }
                }

                // OK, now lets!!!!
                iTextSharp.text.Image logoPage1Override = iTextSharp.text.Image.GetInstance(lang_installLoc + @"\Settings\MSP_Img\logo\" + getSetRegValues.readRegistryKeyValues("MSP_LOGO_IMG"));
                // ScaleAbsolute sets the drawn size in points directly from the pixel numbers
                // computed above.
                logoPage1Override.ScaleAbsolute(imgWidthNew, imgHeightNew);

                //Create cell for Logo and fill our with information
                PdfPCell logoCell = new PdfPCell(logoPage1Override)
                {
                    Rowspan = 9,
                    HorizontalAlignment = Element.ALIGN_RIGHT,
                    BorderWidth = 0f
                };
                // Rowspan 9 reserves the left column for the logo. The four text cells that follow
                // then fill the right column, one row each.
                table.AddCell(logoCell);

                // All four company cells use the default font and have no border, so they read as
                // plain lines beside the logo.
                PdfPCell name = new PdfPCell(new Phrase(supportRegistry)) {
                    BorderWidth = 0f
                };
                table.AddCell(name);

                PdfPCell address = new PdfPCell(new Phrase(newSupportRegistry2))
                {
                    BorderWidth = 0f
                };
                table.AddCell(address);

                // City, state and zip share one line, separated by two spaces each.
                PdfPCell location = new PdfPCell(new Phrase(newSupportRegistry3 + "  " + newSupportRegistry4 + "  " + newSupportRegistry5))
                {
                    BorderWidth = 0f
                };
                table.AddCell(location);

                PdfPCell phone = new PdfPCell(new Phrase(newSupportRegistry6))
                {
                    BorderWidth = 0f
                };
                table.AddCell(phone);

                //Add the table to the document
                doc.Add(table);
            }//END IF IMAGE EXISTS
            else
            {
                //Create Table
                PdfPTable table = new PdfPTable(1);
                // The fallback layout is a single centred column with the same four company lines.
                // It is used when the logo file is missing or has the default name.
                table.WidthPercentage = 80;
                table.HorizontalAlignment = Element.ALIGN_CENTER;
                table.SpacingAfter = 10f;
                float[] widths = new float[] { 600f };
                table.SetWidths(widths);

                PdfPCell name = new PdfPCell(new Phrase(supportRegistry))
                {
                    HorizontalAlignment = Element.ALIGN_CENTER,
                    BorderWidth = 0f
                };
                table.AddCell(name);

                PdfPCell address = new PdfPCell(new Phrase(newSupportRegistry2))
                {
                    HorizontalAlignment = Element.ALIGN_CENTER,
                    BorderWidth = 0f
                };
                table.AddCell(address);

                PdfPCell location = new PdfPCell(new Phrase(newSupportRegistry3 + "  " + newSupportRegistry4 + "  " + newSupportRegistry5))
                {
                    HorizontalAlignment = Element.ALIGN_CENTER,
                    BorderWidth = 0f
                };
                table.AddCell(location);

                PdfPCell phone = new PdfPCell(new Phrase(newSupportRegistry6))
                {
                    HorizontalAlignment = Element.ALIGN_CENTER,
                    BorderWidth = 0f
                };
                table.AddCell(phone);

                //Add the table to the document
                doc.Add(table);
            }//END  IF IMAGE EXIST


            //Who Generated the report
            if (this.IsLicensed)
            {
                // Licensed reports name the officer from MSP_SECURITY_OFFICER. The leading line
                // break separates this line from the company block.
                intialTitleParagraph = new Paragraph("\r\nGenerated By: " + getSetRegValues.readRegistryKeyValues("MSP_SECURITY_OFFICER"),
                    contentTextLevel1d);
                intialTitleParagraph.Alignment = Element.ALIGN_CENTER;
                doc.Add(intialTitleParagraph);
            }
            else
            {
                // Unlicensed and demo reports print a fixed placeholder name instead of reading a
                // setting.
                intialTitleParagraph = new Paragraph("\r\nGenerated By: John or Jane Doe" ,
                    contentTextLevel1d);
                intialTitleParagraph.Alignment = Element.ALIGN_CENTER; 
                doc.Add(intialTitleParagraph);
            }

            //Disclaimer
            intialTitleParagraph = new Paragraph("\r\n\r\n\r\n\r\n\r\n\r\n\r\nCONFIDENTIALITY NOTE: The information contained in this report document is for the exclusive use of the client specified above and may contain confidential, privileged and non-disclosable information. If the recipient of this report is not the client or addressee, such recipient is strictly prohibited from reading, photocopying, distributing or otherwise using this report or its contents in any way.",
                contentTextLevel1e);
            // Seven leading line breaks push the confidentiality note toward the bottom of the
            // cover. NewPage then ends the cover page.
            intialTitleParagraph.Alignment = Element.ALIGN_CENTER;
            doc.Add(intialTitleParagraph);
            doc.NewPage();

            //
            // Table of Contents
            Paragraph toc = new Paragraph("Table of Contents\r\n\r\n",contentTextLevel1_SubTitle);                                   
            // The contents page is fixed text. Its dot leaders and page numbers are literal, not
            // computed from where sections actually land, so moving content means editing these
            // strings.
            doc.Add(toc);

            // Numbered entries use the 9 pt body font. Lettered entries use the italic table font
            // and are indented with leading spaces.
            toc = new Paragraph("1)     Introduction .................................................................................................................................................. 3\r\n", contentTextLevel1d);
            doc.Add(toc);

            toc = new Paragraph("        A)     Purpose ............................................................................................................................. 3\r\n", contentTableHeading);
            doc.Add(toc);

            toc = new Paragraph("        B)     Scope ................................................................................................................................ 3\r\n ", contentTableHeading);
            doc.Add(toc);

            toc = new Paragraph("2)     Risk Scoring Methodology & Approach\t........................................................................................................ 3\r\n", contentTextLevel1d);
            doc.Add(toc);

            toc = new Paragraph("        A)     Risk Determination ............................................................................................................. 4\r\n", contentTableHeading);
            doc.Add(toc);

            toc = new Paragraph("        B)     Risk Calculation Worksheek ............................................................................................... 4\r\n ", contentTableHeading);
            doc.Add(toc);

            toc = new Paragraph("3)     Overall Risk Assessment Score .................................................................................................................. 5\r\n ", contentTextLevel1d);
            doc.Add(toc);

            toc = new Paragraph("4)     Detailed Risk Assessment Findings and Recommendations ...................................................................... 5\r\n ", contentTextLevel1d);
            doc.Add(toc);

            toc = new Paragraph("\r\n\r\n", contentTextLevel1_SubTitle);
            doc.Add(toc);

            toc = new Paragraph("Table of Figures and Tables\r\n\r\n", contentTextLevel1_SubTitle);
            doc.Add(toc);

            toc = new Paragraph("Figure 1: Overall Risk Score ............................................................................................................................... 5\r\n ", contentTextLevel1d);
            doc.Add(toc);

            toc = new Paragraph("Table 1: Risk Level Definition .............................................................................................................................. 4\r\n ", contentTextLevel1d);
            doc.Add(toc);

            toc = new Paragraph("Table 2: Risk Level Matrix ................................................................................................................................... 5\r\n ", contentTextLevel1d);
            doc.Add(toc);

            // Ends the contents page so the introduction starts on a fresh page.
            doc.NewPage();


            //
            // INTRODUCTION
            PdfPTable tableOuter1 = new PdfPTable(6);
            // One six-column table carries section 1 and subsection 2A, so every indent lines up
            // across them.
            tableOuter1.WidthPercentage = 100;
            tableOuter1.HorizontalAlignment = Element.ALIGN_LEFT;
            tableOuter1.SpacingAfter = 10f;

            // Relative widths are five 5-unit indent columns and one 100-unit text column, 125
            // units in all. Each indent therefore gets 4% of the width and the text column 80%. A
            // row closes when its cell spans add up to six, e.g. a 1-span number with a 5-span
            // title, or a 4-span blank, a 1-span "(a)" and a 1-span item.
            float[] outerColumnWidths = new float[] { 5f, 5f, 5f, 5f, 5f, 100f };
            tableOuter1.SetWidths(outerColumnWidths);

            // Section heading row: "1)" sits in the first indent column and the title spans the
            // other five.
            PdfPCell introCell0 = new PdfPCell(new Phrase("1)", heading_Level1))
            {
                Border = 0
            };
            tableOuter1.AddCell(introCell0);

            PdfPCell introCell1 = new PdfPCell(new Phrase("Introduction", heading_Level1))
            {
                Border = 0,
                Colspan = 5
            };
            tableOuter1.AddCell(introCell1);

            // One blank indent cell followed by a 5-span paragraph indents body text by one column
            // under the heading.
            PdfPCell introCellBlank1 = new PdfPCell(new Phrase(" "))
            {
                Border = 0
            };
            tableOuter1.AddCell(introCellBlank1);

            PdfPCell introCell2 = new PdfPCell(new Phrase("The scope of this risk analysis effort was limited to the IT security controls applicable to the " + getSetRegValues.readRegistryKeyValues("MSP_OFFICE_NAME") + " environment relative to its conformance with the Health Information Portability and Accountability Act of 1996 (HIPAA) and Health Information Technology for Economic and Clinical Health Act of 2009 (HITECH).  These minimum security requirements address general security controls in the areas of policies, procedures, computer hardware and software, patient data, operations, administration, management, information, facility, communication, personnel, and contingency.  The purpose of this risk assessment was to identify conditions where Electronic Protected Health Information (ePHI) could be disclosed without proper authorization, improperly modified, or made unavailable when needed. This information is then used to make risk management decisions on whether current safeguards are sufficient, and if not, what additional actions are needed to reduce risk to an acceptable level.", contentTextLevel1d))
            {
                Border = 0,
                Colspan = 5
            };
            tableOuter1.AddCell(introCell2);

            // A full-width spacer row. "\r\n" in the default font gives about one line of height.
            PdfPCell introCellBlank2 = new PdfPCell(new Phrase("\r\n"))
            {
                Colspan = 6,
                Border = 0
            };
            tableOuter1.AddCell(introCellBlank2);

            PdfPCell introCellBlank3 = new PdfPCell(new Phrase(" "))
            {
                Border = 0
            };
            tableOuter1.AddCell(introCellBlank3);

            PdfPCell introCell3 = new PdfPCell(new Phrase("A)", heading_Level1b))
            {
                Border = 0, Colspan = 1
            };
            tableOuter1.AddCell(introCell3);

            PdfPCell introCell3b = new PdfPCell(new Phrase("Purpose", heading_Level1b))
            {
                Border = 0, Colspan = 4
            };
            tableOuter1.AddCell(introCell3b);

            // A 2-span blank starts the subsection text under the subsection title rather than
            // under its letter.
            PdfPCell introCellBlank4 = new PdfPCell(new Phrase(" "))
            {
                Colspan = 2,
                Border = 0
            };
            tableOuter1.AddCell(introCellBlank4);

            PdfPCell introCell4 = new PdfPCell(new Phrase("The purpose of this risk analysis, based on compliance with HIPAA and HITECH related IT security requirements, is to evaluate the adequacy of " + getSetRegValues.readRegistryKeyValues("MSP_OFFICE_NAME").Trim() + "’s security controls.  This risk analysis provides a structured qualitative assessment of the operational environment.  It addresses threats, vulnerabilities, risks, and safeguards.  The assessment recommends cost-effective safeguards to mitigate threats and associated exploitable vulnerabilities.", contentTextLevel1d))
            {
                Colspan = 4, Border = 0
            };
            tableOuter1.AddCell(introCell4);

            PdfPCell introCellBlank5 = new PdfPCell(new Phrase("\r\n"))
            {
                Colspan = 6, Border = 0
            };
            tableOuter1.AddCell(introCellBlank5);

            PdfPCell introCellBlank6 = new PdfPCell(new Phrase(" "))
            {
                Border = 0
            };
            tableOuter1.AddCell(introCellBlank6);

            PdfPCell introCell5 = new PdfPCell(new Phrase("B)", heading_Level1b))
            {
                Border = 0, Colspan = 1
            };
            tableOuter1.AddCell(introCell5);
            PdfPCell introCell5b =new PdfPCell(new Phrase("Scope", heading_Level1b))
            {
                Colspan = 4, Border = 0
            };
            tableOuter1.AddCell(introCell5b);

            PdfPCell introCellBlank7 = new PdfPCell(new Phrase(" "))
            {
                Colspan = 2,
                Border = 0
            };
            tableOuter1.AddCell(introCellBlank7);

            PdfPCell introCell6 = new PdfPCell(new Phrase("i)", contentTextLevel1d))
            {
                Colspan = 1, Border = 0
            };
            tableOuter1.AddCell(introCell6);

            PdfPCell introCell7 = new PdfPCell(new Phrase("The scope of this IT Security risk analysis assesses the system’s use of resources and controls (implemented or planned) to eliminate and/or manage vulnerabilities exploitable by threats internal and external to the organization and patients’ electronic protected health information (ePHI).  If exploited, these vulnerabilities could result in:", contentTextLevel1d))
            {
                Colspan = 4, Border = 0
            };
            tableOuter1.AddCell(introCell7);

            // Each list item starts with a 4-span blank, which pushes its marker into the fifth
            // column and its text into the wide sixth.
            PdfPCell introCellBlank8 = new PdfPCell(new Phrase(" "))
            {
                Colspan = 4,
                Border = 0
            };
            tableOuter1.AddCell(introCellBlank8);

            PdfPCell introCell8 = new PdfPCell(new Phrase("(a)", contentTextLevel1d))
            {
                Colspan = 1,
                Border = 0
            };
            tableOuter1.AddCell(introCell8);

            PdfPCell introCell9 = new PdfPCell(new Phrase("Unauthorized disclosure of data", contentTextLevel1d))
            {
                Colspan = 1,
                Border = 0
            };
            tableOuter1.AddCell(introCell9);

            PdfPCell introCellBlank9 = new PdfPCell(new Phrase(" "))
            {
                Colspan = 4,
                Border = 0
            };
            tableOuter1.AddCell(introCellBlank9);

            PdfPCell introCell10 = new PdfPCell(new Phrase("(b)", contentTextLevel1d))
            {
                Colspan = 1,
                Border = 0
            };
            tableOuter1.AddCell(introCell10);

            PdfPCell introCell11 = new PdfPCell(new Phrase("Unauthorized changes to the system, its data, or both", contentTextLevel1d))
            {
                Colspan = 1,
                Border = 0
            };
            tableOuter1.AddCell(introCell11);

            PdfPCell introCellBlank10 = new PdfPCell(new Phrase(" "))
            {
                Colspan = 4,
                Border = 0
            };
            tableOuter1.AddCell(introCellBlank10);

            PdfPCell introCell12 = new PdfPCell(new Phrase("(c)", contentTextLevel1d))
            {
                Colspan = 1,
                Border = 0
            };
            tableOuter1.AddCell(introCell12);

            PdfPCell introCell13 = new PdfPCell(new Phrase("Temporary or permanent loss or corruption of data", contentTextLevel1d))
            {
                Colspan = 1,
                Border = 0
            };
            tableOuter1.AddCell(introCell13);

            PdfPCell introCellBlank11 = new PdfPCell(new Phrase(" "))
            {
                Colspan = 4,
                Border = 0
            };
            tableOuter1.AddCell(introCellBlank11);

            PdfPCell introCell14 = new PdfPCell(new Phrase("(d)", contentTextLevel1d))
            {
                Colspan = 1,
                Border = 0
            };
            tableOuter1.AddCell(introCell14);

            PdfPCell introCell15 = new PdfPCell(new Phrase("Denial of service, access to data, or both to authorized end users", contentTextLevel1d))
            {
                Colspan = 1,
                Border = 0
            };
            tableOuter1.AddCell(introCell15);

            PdfPCell introCellBlank12 = new PdfPCell(new Phrase(" "))
            {
                Colspan = 4,
                Border = 0
            };
            tableOuter1.AddCell(introCellBlank12);

            PdfPCell introCell16 = new PdfPCell(new Phrase("(e)", contentTextLevel1d))
            {
                Colspan = 1,
                Border = 0
            };
            tableOuter1.AddCell(introCell16);

            PdfPCell introCell17 = new PdfPCell(new Phrase("Loss of financial cash flow", contentTextLevel1d))
            {
                Colspan = 1,
                Border = 0
            };
            tableOuter1.AddCell(introCell17);

            PdfPCell introCellBlank13 = new PdfPCell(new Phrase(" "))
            {
                Colspan = 4,
                Border = 0
            };
            tableOuter1.AddCell(introCellBlank13);

            PdfPCell introCell18 = new PdfPCell(new Phrase("(f)", contentTextLevel1d))
            {
                Colspan = 1,
                Border = 0
            };
            tableOuter1.AddCell(introCell18);

            PdfPCell introCell19 = new PdfPCell(new Phrase("Loss of physical assets or resources", contentTextLevel1d))
            {
                Colspan = 1,
                Border = 0
            };
            tableOuter1.AddCell(introCell19);

            PdfPCell introCellBlank14 = new PdfPCell(new Phrase(" "))
            {
                Colspan = 4,
                Border = 0
            };
            tableOuter1.AddCell(introCellBlank14);

            PdfPCell introCell20 = new PdfPCell(new Phrase("(g)", contentTextLevel1d))
            {
                Colspan = 1,
                Border = 0
            };
            tableOuter1.AddCell(introCell20);

            PdfPCell introCell21 = new PdfPCell(new Phrase("Noticeable negative affect on the organization’s mission, reputation, or interest", contentTextLevel1d))
            {
                Colspan = 1,
                Border = 0
            };
            tableOuter1.AddCell(introCell21);

            PdfPCell introCellBlank15 = new PdfPCell(new Phrase(" "))
            {
                Colspan = 4,
                Border = 0
            };
            tableOuter1.AddCell(introCellBlank15);

            PdfPCell introCell22 = new PdfPCell(new Phrase("(h)", contentTextLevel1d))
            {
                Colspan = 1,
                Border = 0
            };
            tableOuter1.AddCell(introCell22);

            PdfPCell introCell23 = new PdfPCell(new Phrase("Human death or serious injury", contentTextLevel1d))
            {
                Colspan = 1,
                Border = 0
            };
            tableOuter1.AddCell(introCell23);

            PdfPCell introCellBlank16 = new PdfPCell(new Phrase(" "))
            {
                Colspan = 2,
                Border = 0
            };
            tableOuter1.AddCell(introCellBlank16);

            PdfPCell introCell24 = new PdfPCell(new Phrase("ii)", contentTextLevel1d))
            {
                Colspan = 1,
                Border = 0
            };
            tableOuter1.AddCell(introCell24);

            PdfPCell introCell25 = new PdfPCell(new Phrase("This IT Security Risk Analysis Report evaluates the confidentiality (protection from unauthorized disclosure of system and data information), integrity (protection from improper modification of information), and availability (loss of access) of the system.  Recommended security safeguards will allow management to make decisions about security-related initiatives to implement to reduce or eliminate identified risks.", contentTextLevel1d))
            {
                Colspan = 4, Border = 0
            };
            tableOuter1.AddCell(introCell25);

            PdfPCell introCellBlank17 = new PdfPCell(new Phrase("\r\n"))
            {
                Colspan = 6,
                Border = 0
            };
            tableOuter1.AddCell(introCellBlank17);

            // Section 2 uses the same number-plus-5-span heading layout as section 1, inside the
            // same table.
            PdfPCell introCell26 = new PdfPCell(new Phrase("2)", heading_Level1))
            {
                Border = 0
            };
            tableOuter1.AddCell(introCell26);

            PdfPCell introCell27 = new PdfPCell(new Phrase("Risk Scoring Methodology & Approach", heading_Level1))
            {
                Colspan = 5, Border = 0
            };
            tableOuter1.AddCell(introCell27);

            PdfPCell introCellBlank18 = new PdfPCell(new Phrase(" "))
            {
                Border = 0
            };
            tableOuter1.AddCell(introCellBlank18);

            // The methodology paragraph spans five columns, like the introduction paragraph, and
            // is followed by three bullet rows.
            PdfPCell introCell28 = new PdfPCell(new Phrase("This risk assessment (risk analysis) methodology and approach was conducted using the guidelines in NIST SP 800-30, Risk Management Guide for Information Technology Systems.  The assessment is broad in scope and evaluates security vulnerabilities affecting confidentiality, integrity, and availability.  The assessment recommends appropriate security safeguards, permitting management to make knowledge-based decisions about security-related initiatives.  The methodology addresses the following types of controls:", contentTextLevel1d))
            {
                Colspan = 5, Border = 0
            };
            tableOuter1.AddCell(introCell28);

            PdfPCell introCellBlank19 = new PdfPCell(new Phrase("\r\n"))
            {
                Colspan = 6, Border = 0
            };
            tableOuter1.AddCell(introCellBlank19);

            PdfPCell introCellBlank20 = new PdfPCell(new Phrase(" "))
            {
                Colspan = 2,
                Border = 0
            };
            tableOuter1.AddCell(introCellBlank20);

            PdfPCell introCell29 = new PdfPCell(new Phrase(" ", contentTextLevel1d))
            {
                Colspan = 1,
                Border = 0
            };
            tableOuter1.AddCell(introCell29);

            // Built with a collection initializer: a 10 pt label chunk followed by a 9 pt
            // description. The "\r\n   " sequences wrap the text by hand and indent the
            // continuation lines.
            Phrase thePhrase = new Phrase
            {
                new Chunk("• Management Controls:", contentTextLevel1c),
                new Chunk(" Management of the information technology (“IT”) security system \r\n   and the management and acceptance of risk", contentTextLevel1d),                
            };
            PdfPCell introCell30 = new PdfPCell(new Phrase(thePhrase))
            {
                Colspan = 4, Border = 0
            };
            tableOuter1.AddCell(introCell30);
            // thePhrase is reused for the next two bullets. The cell was given its own Phrase
            // built from thePhrase, so clearing thePhrase leaves the chunks in the cell already
            // added.
            thePhrase.Clear();

            PdfPCell introCellBlank21 = new PdfPCell(new Phrase(" "))
            {
                Colspan = 2,
                Border = 0
            };
            tableOuter1.AddCell(introCellBlank21);

            PdfPCell introCell31 = new PdfPCell(new Phrase(" ", contentTextLevel1d))
            {
                Colspan = 1,
                Border = 0
            };
            tableOuter1.AddCell(introCell31);
                                  
            // Refilled with Add rather than an initializer, since the same Phrase object is being
            // reused.
            thePhrase.Add(new Chunk("• Operational Controls:", contentTextLevel1c));
            thePhrase.Add(new Chunk(" Security methods focusing on mechanisms implemented and executed\r\n   primarily by people (as opposed to systems), including all aspects of physical security, media\r\n  safeguards, and inventory controls",contentTextLevel1d));

            PdfPCell introCell32 = new PdfPCell(new Phrase(thePhrase))
            {
                Colspan = 4, Border = 0
            };
            tableOuter1.AddCell(introCell32);
            thePhrase.Clear();

            PdfPCell introCellBlank22 = new PdfPCell(new Phrase(" "))
            {
                Colspan = 2,
                Border = 0
            };
            tableOuter1.AddCell(introCellBlank22);

            PdfPCell introCell33 = new PdfPCell(new Phrase(" ", contentTextLevel1d))
            {
                Colspan = 1,
                Border = 0
            };
            tableOuter1.AddCell(introCell33);

            thePhrase.Add(new Chunk("• Technical Controls:", contentTextLevel1c));
            thePhrase.Add(new Chunk(" Hardware and software controls providing automated protection to\r\n   the system or applications (Technical controls operate within the technical system and\r\n   applications.)", contentTextLevel1d));

            PdfPCell introCell34 = new PdfPCell(new Phrase(thePhrase))
            {
                Colspan = 4, Border = 0
            };
            tableOuter1.AddCell(introCell34);

            PdfPCell introCellBlank23 = new PdfPCell(new Phrase("\r\n"))
            {
                Colspan = 6, Border = 0
            };
            tableOuter1.AddCell(introCellBlank23);

            PdfPCell introCell35 = new PdfPCell(new Phrase(" "))
            {
                Border = 0
            };
            tableOuter1.AddCell(introCell35);

            PdfPCell introCell36 = new PdfPCell(new Phrase("A)", heading_Level1b))
            {
                Border = 0, Colspan = 1
            };
            tableOuter1.AddCell(introCell36);

            PdfPCell introCell36b = new PdfPCell(new Phrase("Risk Determination", heading_Level1b))
            {
                Border = 0, Colspan = 4
            };
            tableOuter1.AddCell(introCell36b);

            PdfPCell introCellBlank24 = new PdfPCell(new Phrase(" "))
            {
                Border = 0, Colspan = 2
            };
            tableOuter1.AddCell(introCellBlank24);

            // Each of the three bullets below uses a 4-span blank, a 1-span bullet and a 1-span
            // text cell, matching the list layout used for items (a)–(h).
            PdfPCell introCell37 = new PdfPCell(new Phrase("The following were used to assess the level of risk to the IT system:", contentTextLevel1d))
            {
                Colspan = 4, Border = 0
            };
            tableOuter1.AddCell(introCell37);

            PdfPCell introCellBlank25 = new PdfPCell(new Phrase(" "))
            {
                Colspan = 4, Border = 0
            };
            tableOuter1.AddCell(introCellBlank25);

            PdfPCell introCell38 = new PdfPCell(new Phrase("•", contentTextLevel1d))
            {
                Border = 0, Colspan = 1
            };
            tableOuter1.AddCell(introCell38);

            PdfPCell introCell38b = new PdfPCell(new Phrase("The likelihood of a given threat source’s attempting to exercise a given vulnerability.", contentTextLevel1d))
            {
                Border = 0, Colspan = 1
            };
            tableOuter1.AddCell(introCell38b);

            PdfPCell introCellBlank26 = new PdfPCell(new Phrase(" "))
            {
                Border = 0, Colspan = 4
            };
            tableOuter1.AddCell(introCellBlank26);

            PdfPCell introCell39 = new PdfPCell(new Phrase("•", contentTextLevel1d))
            {
                Border = 0, Colspan = 1
            };
            tableOuter1.AddCell(introCell39);

            PdfPCell introCell39b = new PdfPCell(new Phrase("The magnitude of the impact should a threat-source successfully exercise the vulnerability.", contentTextLevel1d))
            {
                Border = 0, Colspan = 1
            };
            tableOuter1.AddCell(introCell39b);

            PdfPCell introCellBlank27 = new PdfPCell(new Phrase(" "))
            {
                Border = 0, Colspan = 4
            };
            tableOuter1.AddCell(introCellBlank27);

            PdfPCell introCell40 = new PdfPCell(new Phrase("•", contentTextLevel1d))
            {
                Border = 0, Colspan = 1
            };
            tableOuter1.AddCell(introCell40);

            PdfPCell introCell40b = new PdfPCell(new Phrase("The adequacy of planned or existing security controls for reducing or eliminating risk.", contentTextLevel1d))
            {
                Border = 0, Colspan = 1
            };
            tableOuter1.AddCell(introCell40b);

            PdfPCell introCellBlank28 = new PdfPCell(new Phrase(" "))
            {
                Border = 0, Colspan = 2
            };
            tableOuter1.AddCell(introCellBlank28);

            PdfPCell introCell41 = new PdfPCell(new Phrase("The following table provides a definition for the risk levels.  These levels represent the degree or level of risk to which an IT system, facility, or procedure might be exposed if a given vulnerability were exercised.", contentTextLevel1d))
            {
                Border = 0, Colspan = 4
            };
            tableOuter1.AddCell(introCell41);

            PdfPCell introCellBlank29 = new PdfPCell(new Phrase("\r\n"))
            {
                Colspan = 6,
                Border = 0
            };
            // Final spacer row. The whole table is added to the document in one call next.
            tableOuter1.AddCell(introCellBlank29);
            //
            // Add it to the page
            doc.Add(tableOuter1);

            //
            // Add image
            iTextSharp.text.Image image = iTextSharp.text.Image.GetInstance(lang_gaugeImg + @"scoring_template.png");
            // The risk level image is drawn at 475 × 365 points. The usable width is 612 − 2 × 55
            // = 502, so it fits between the margins.
            image.ScaleAbsolute(475f, 365f);
            image.Alignment = Element.ALIGN_CENTER;
            doc.Add(image);
            doc.Add(newLine);

            //
            // OUTER TABLE FOR CONTROLS
            PdfPTable tableOuter2 = new PdfPTable(6);
            tableOuter2.WidthPercentage = 100;
            tableOuter2.HorizontalAlignment = Element.ALIGN_LEFT;
            tableOuter2.SpacingAfter = 10f;
            // Reuses outerColumnWidths so this table's indents line up with tableOuter1.
            tableOuter2.SetWidths(outerColumnWidths);

            PdfPCell calcCellBlank1 = new PdfPCell(new Phrase(" "))
            {
                Border = 0
            };
            tableOuter2.AddCell(calcCellBlank1);

            // Subsection 2B sits in its own table because the risk level image was added between
            // the two tables.
            PdfPCell calcCell2 = new PdfPCell(new Phrase("B)", heading_Level1b))
            {
                Colspan = 1, Border = 0
            };
            tableOuter2.AddCell(calcCell2);

            PdfPCell calcCell1 = new PdfPCell(new Phrase("Risk Calculation Worksheet", heading_Level1b))
            {
                Colspan = 4, Border = 0
            };
            tableOuter2.AddCell(calcCell1);

            PdfPCell calcCellBlank3 = new PdfPCell(new Phrase(" "))
            {
                Border = 0, Colspan = 2
            };
            tableOuter2.AddCell(calcCellBlank3);

            PdfPCell calcCell3 = new PdfPCell(new Phrase("The following calculation worksheet provides instructions for determining the overall risk level of this report. History of past occurrences can help determine the threat likelihood level and impact level can take into account, financial impact, employee safety, and many other factors.", contentTextLevel1d))
            {
                Colspan = 4, Border = 0
            };
            tableOuter2.AddCell(calcCell3);

            // The worksheet image is drawn at 300 × 150 points inside a 6-span cell with a fixed
            // height of 145.
            image = iTextSharp.text.Image.GetInstance(lang_gaugeImg + @"scoring.png");
            image.ScaleAbsolute(300f, 150f);
            image.Alignment = Element.ALIGN_CENTER;
            PdfPCell cell_image0 = new PdfPCell(image)
            {
                Colspan = 6, Border = 0, HorizontalAlignment = Element.ALIGN_CENTER, VerticalAlignment = Element.ALIGN_CENTER, PaddingTop = 5,  FixedHeight = 145
            };
            tableOuter2.AddCell(cell_image0);

            //Add contens to the page
            doc.Add(tableOuter2);
            // The 28 pt blank line adds vertical space before section 3.
            doc.Add(newLine);

            //OVERALL RISK SCORE PAGE           
            PdfPTable tableOuter3 = new PdfPTable(6);
            tableOuter3.WidthPercentage = 100;
            tableOuter3.HorizontalAlignment = Element.ALIGN_LEFT;
            tableOuter3.SpacingAfter = 10f;
            tableOuter3.SetWidths(outerColumnWidths);

            // A 6-span cell with an empty phrase forms the first row of the score table.
            PdfPCell blank4 = new PdfPCell(new Phrase(""))
            {
                Colspan = 6,
                Border = 0
            };
            tableOuter3.AddCell(blank4);            

            PdfPCell overOuterCell0 = new PdfPCell(new Phrase("3)", heading_Level1))
            {
                Border = 0
            };
            tableOuter3.AddCell(overOuterCell0);

            PdfPCell overOuterCell1 = new PdfPCell(new Phrase("Overall Risk Assessment Score", heading_Level1))
            {
                Colspan = 5, Border = 0
            };
            tableOuter3.AddCell(overOuterCell1);

            PdfPCell overOuterCell2 = new PdfPCell(new Phrase(" "))
            {
                Border = 0
            };
            tableOuter3.AddCell(overOuterCell2);

            // Describes the score in text. The number computed by scoreFinalReport appears only
            // through the image added below.
            PdfPCell overOuterCell3 = new PdfPCell(new Phrase("The overall Risk Score is a value from 1 to 100, where 100 represents significant risk and potential issues. This score is an average score of all findings or vulnerabilities added and then divided by the total number of requirements tested, (which are ordered from high to low)."
                , contentTextLevel1d))
            {
                Border = 0, Colspan = 5
            };
            tableOuter3.AddCell(overOuterCell3);

            //
            // Add image
            image = iTextSharp.text.Image.GetInstance(lang_finalScoreImg + finalScore.ToString() + ".png");
            // The image is loaded from the final_score folder as finalScore.ToString() + ".png",
            // e.g. 7 loads "7.png". GetInstance throws if the folder has no file for that number.
            image.ScaleAbsolute(186f, 137f);
            image.Alignment = Element.ALIGN_CENTER;
            // Reuses the cell_image0 variable with the same fixed 145-point height as the
            // worksheet image.
            cell_image0 = new PdfPCell(image)
            {
                Colspan = 6, Border = 0, HorizontalAlignment = Element.ALIGN_CENTER, VerticalAlignment = Element.ALIGN_CENTER, PaddingTop = 5, FixedHeight = 145
            };
            tableOuter3.AddCell(cell_image0);


            PdfPCell overOuterCell5 = new PdfPCell(new Phrase(" "))
            {
                Border = 0
            };
            tableOuter3.AddCell(overOuterCell5);

            // A fixed note pointing to the separate supporting document. It spans five columns
            // after a 1-span blank.
            PdfPCell imporntantNote = new PdfPCell(new Phrase("IMPORTANT NOTE: This report “HIPAA IT Security Risk Assessment Report” provides and flags gaps measured and checked against set of requirements and provides recommended safe-guard(s).  However, for detailed and specific information about any of the failed item(s) or offending or in question item(s), please refer to the other generated report the “HIPAA IT Security Supporting Document”.\r\n\r\n  "
                , contentTextLevel1d))
            {
                Border = 0, Colspan = 5
            };
            tableOuter3.AddCell(imporntantNote);

            
            
            //
            // DETAILED ASSESSMENTS PAGE
            PdfPCell overOuterCell6 = new PdfPCell(new Phrase("4)", heading_Level1))
            {
                Border = 0
            };
            tableOuter3.AddCell(overOuterCell6);

            PdfPCell overOuterCell7 = new PdfPCell(new Phrase("Detailed Risk Assessment Findings and Recommendations", heading_Level1))
            {
                Border = 0, Colspan = 5
            };
            tableOuter3.AddCell(overOuterCell7);

            PdfPCell overOuterCell8 = new PdfPCell(new Phrase(" "))
            {
                Border = 0
            };
            tableOuter3.AddCell(overOuterCell8);

            // Fixed explanatory text. None of its counts are derived from the card or the XML.
            PdfPCell overOuterCell9 = new PdfPCell(new Phrase("There are a total of 39 IT Security and System configuration requirements that the scanner checks for both local and remote machine(s). Each requirement is tested on all machines on the network (local and remote), and if at least one machine shows vulnerability against a requirement, the tool will flag it and provides a score for each finding. Comprehensive list of vulnerabilities discovered will be shown in this report “HIPAA IT Security Risk Assessment Report.”  The overall risk level (score) is a composite score for all vulnerabilities found on the LAN (local and remote).   We strongly believe that security is only as strong as the weakest link.  Therefore, to eliminate the vulnerabilities and thus reduce the overall risk score, all machines on your private LAN should be remediated for any gaps or vulnerabilities.  A detailed mapping of each scanned computer against each requirement is found in the “HIPAA IT Security Supporting Document”.  " +
                "\r\n\r\nThere are a total of Five (5) HIPAA IT Security documentations that <<PelreRenPro>> HIPAA IT Security Compliance Module generates and they are as follows:\r\n\r\n", contentTextLevel1d))
            {
                Border = 0, Colspan = 5
            };
            tableOuter3.AddCell(overOuterCell9);

            PdfPCell overOuterCell10 = new PdfPCell(new Phrase(" "))
            {
                Border = 0
            };
            tableOuter3.AddCell(overOuterCell10);

            // File name patterns listed as plain text, with the same month-day-year and
            // hour-minute order as reportFormat.
            PdfPCell overOuterCell11 = new PdfPCell(new Phrase("      1) HIPAA IT Security Risk Assessment Report (Encrypted) <MM_DD_YYY>-<HH_MM>.pdf.", contentTextLevel1d))
            {
                Border = 0, Colspan = 5
            };
            tableOuter3.AddCell(overOuterCell11);

            PdfPCell overOuterCell12 = new PdfPCell(new Phrase(" "))
            {
                Border = 0
            };
            tableOuter3.AddCell(overOuterCell12);

            PdfPCell overOuterCell13 = new PdfPCell(new Phrase("      2) HIPAA IT Security Risk Management Plan (Encrypted) <MM_DD_YYY>-<HH_MM>.pdf", contentTextLevel1d))
            {
                Border = 0, Colspan = 5
            };
            tableOuter3.AddCell(overOuterCell13);

            PdfPCell overOuterCell14 = new PdfPCell(new Phrase(" "))
            {
                Border = 0
            };
            tableOuter3.AddCell(overOuterCell14);

            PdfPCell overOuterCell15 = new PdfPCell(new Phrase("      3) HIPAA IT Security Supporting Document (Encrypted) <MM_DD_YYY>-<HH_MM>.pdf", contentTextLevel1d))
            {
                Border = 0, Colspan = 5
            };
            tableOuter3.AddCell(overOuterCell15);

            PdfPCell overOuterCell16 = new PdfPCell(new Phrase(" "))
            {
                Border = 0
            };
            tableOuter3.AddCell(overOuterCell16);

            PdfPCell overOuterCell17 = new PdfPCell(new Phrase("      4) HIPAA IT Security Asset Inventory (Encrypted) <MM_DD_YYY>-<HH_MM>.pdf", contentTextLevel1d))
            {
                Border = 0, Colspan = 5
            };
            tableOuter3.AddCell(overOuterCell17);

           
            // Add it to the page
            doc.Add(tableOuter3);
            // Findings start on a fresh page after the score and overview table.
            doc.NewPage();
            
            //Loop through all scanned devices
            int i = 1;
            // i numbers the findings that are actually rendered, starting at 1. It also drives the
            // two-finding limit for unlicensed reports.
            XmlDocument xdoc = new XmlDocument();
            // With XmlResolver set to null, external resources referenced by the XML (such as an
            // external DTD) are not fetched during loading.
            xdoc.XmlResolver = null;
            string assessmentXML = "";
            // The XML is read as text, then parsed with LoadXml. A missing file or malformed XML
            // throws here.
            assessmentXML = File.ReadAllText(lang_installLoc + @"\Settings\msp_analysis.xml");
            xdoc.LoadXml(assessmentXML);
            string value;
            // Assessment elements are handled in document order, so finding numbers follow the XML
            // order, not the card order.
            foreach(XmlNode node in xdoc.SelectNodes("/PelreRenAgent/Device_Hardening/assessment")){
                // assess_id is matched as plain text anywhere in the card, so an id that is a
                // prefix of another key can match the wrong entry. Its value is read with the same
                // up-to-10-character, ';'-terminated rule used in the scoring loop.
                if (reportScoreCard.IndexOf(node["assess_id"].InnerText) >= 0)
                {
                    value = "";
                    // Example: for assess_id "ports_opened:" and a card containing
                    // "ports_opened:1;", the value read is "1", so a table is drawn.
                    int valueStart = reportScoreCard.IndexOf(node["assess_id"].InnerText) + node["assess_id"].InnerText.Length;
                    value = reportScoreCard.Substring(valueStart, Math.Min(10, reportScoreCard.Length - valueStart));
                    value = value.Substring(0, (value.IndexOf(";")));
                }else{
                    value = "0";
                }
                
                // Same text rule as in scoring: only the exact text "0" skips an entry. A check
                // counted in the score appears here only if some assessment element carries its
                // key as assess_id.
                if (value != "0")
                {

                    // A five-column table, 95% wide. The widths 225/150/150/150/125 (800 units in
                    // all) give the label column about 28%. Each row is either a label plus a
                    // 4-span value, or label, value, label and a 2-span value.
                    iTextSharp.text.pdf.PdfPTable tableInside = new iTextSharp.text.pdf.PdfPTable(5);
                    tableInside.WidthPercentage = 95; //Percentage
                    tableInside.HorizontalAlignment = Element.ALIGN_LEFT;
                    tableInside.SpacingAfter = 10f;
                    float[] widths1 = new float[] { 225f, 150f, 150f, 150f, 125f };
                    tableInside.SetWidths(widths1);

                    // Every child is read by name. node["x"] returns null when that element is
                    // missing, and reading InnerText then throws. Each rendered assessment
                    // therefore needs assess_finding, assess_std, assess_threat, assess_source,
                    // impact_cia, threatlikely, impact_lvl, score and safeguards.
                    PdfPCell insideCell46 = new PdfPCell(new Phrase("Finding/Vulnerability #" + i, contentTextLevel1c)) { Colspan = 1, BackgroundColor = altColor };
                    tableInside.AddCell(insideCell46);
                    PdfPCell insideCell47 = new PdfPCell(new Phrase(node["assess_finding"].InnerText, contentTextLevel1d)) { Colspan = 4 };
                    tableInside.AddCell(insideCell47);

                    // The label holds two lines because the assess_std text is shown beside it as
                    // one value.
                    insideCell46 = new PdfPCell(new Phrase("HIPAA Standard (section):\r\nDescription:", contentTextLevel1c)) { Colspan = 1, BackgroundColor = altColor };
                    tableInside.AddCell(insideCell46);
                    insideCell47 = new PdfPCell(new Phrase(node["assess_std"].InnerText, contentTextLevel1d)) { Colspan = 4};
                    tableInside.AddCell(insideCell47);

                    insideCell46 = new PdfPCell(new Phrase("Threat(s):", contentTextLevel1c)) { Colspan = 1, BackgroundColor = altColor };
                    tableInside.AddCell(insideCell46);
                    insideCell47 = new PdfPCell(new Phrase(node["assess_threat"].InnerText, contentTextLevel1d)) { Colspan = 4 };
                    tableInside.AddCell(insideCell47);

                   
                    // Row of spans 1 + 1 + 1 + 2 = 5: source label, source value, impact label,
                    // impact value.
                    insideCell46 = new PdfPCell(new Phrase("Identification Source:", contentTextLevel1c)) { Colspan = 1, BackgroundColor = altColor };
                    tableInside.AddCell(insideCell46);
                    insideCell47 = new PdfPCell(new Phrase(node["assess_source"].InnerText, contentTextLevel1d)) { Colspan = 1};
                    tableInside.AddCell(insideCell47);

                    PdfPCell insideCell48 = new PdfPCell(new Phrase("Impact (CIA):", contentTextLevel1c)) { BackgroundColor = altColor, Colspan = 1 };
                    tableInside.AddCell(insideCell48);
                    // Impact (CIA) spans two columns so the row closes at five.
                    PdfPCell insideCell49 = new PdfPCell(new Phrase(node["impact_cia"].InnerText, contentTextLevel1d)) { Colspan = 2 };
                    tableInside.AddCell(insideCell49);

                    insideCell46 = new PdfPCell(new Phrase("Threat Likelihood:", contentTextLevel1c)) { Colspan = 1, BackgroundColor = altColor };
                    tableInside.AddCell(insideCell46);
                    insideCell47 = new PdfPCell(new Phrase(node["threatlikely"].InnerText, contentTextLevel1d)) { Colspan = 1 };
                    // Exact, case-sensitive text match. For example, "high" or "Very high" falls
                    // to the gray default.
                    if (node["threatlikely"].InnerText == "High")
                    {
                        insideCell47.BackgroundColor = altColorOrange;
                    }
                    else if (node["threatlikely"].InnerText == "Very High")
                    {
                        insideCell47.BackgroundColor = altColorRed;
                    }
                    else if (node["threatlikely"].InnerText == "Medium")
                    {
                        insideCell47.BackgroundColor = altColorYellow;
                    }
                    else if (node["threatlikely"].InnerText == "Low")
                    {
                        insideCell47.BackgroundColor = altColorGreen;
                    }
                    else
                    {
                        insideCell47.BackgroundColor = altColor;
                    }
                    tableInside.AddCell(insideCell47);

                    insideCell48 = new PdfPCell(new Phrase("Impact Level:", contentTextLevel1c)) { Colspan = 1, BackgroundColor = altColor };
                    tableInside.AddCell(insideCell48);
                    insideCell49 = new PdfPCell(new Phrase(node["impact_lvl"].InnerText, contentTextLevel1d)) { Colspan = 2 };
                    // Same color mapping as likelihood, applied to the 2-span impact level cell.
                    if (node["impact_lvl"].InnerText == "High")
                    {
                        insideCell49.BackgroundColor = altColorOrange;
                    }
                    else if (node["impact_lvl"].InnerText == "Very High")
                    {
                        insideCell49.BackgroundColor = altColorRed;
                    }
                    else if (node["impact_lvl"].InnerText == "Medium")
                    {
                        insideCell49.BackgroundColor = altColorYellow;
                    }
                    else if (node["impact_lvl"].InnerText == "Low")
                    {
                        insideCell49.BackgroundColor = altColorGreen;
                    }
                    else
                    {
                        insideCell49.BackgroundColor = altColor;
                    }
                    tableInside.AddCell(insideCell49);

                    // The label's trailing line break adds height so it lines up with the image
                    // cell beside it.
                    insideCell46 = new PdfPCell(new Phrase("Overall Risk\r\nLevel (Score):\r\n", contentTextLevel1c)) { Colspan = 1, BackgroundColor = altColor };
                    tableInside.AddCell(insideCell46);

                    // The image is loaded from the pdf_img folder using the XML score text, e.g.
                    // score "4" loads "4.png". A missing file throws and stops the build.
                    image = iTextSharp.text.Image.GetInstance(lang_pdfImg + node["score"].InnerText + ".png");
                    image.ScaleAbsolute(120f, 69f);
                    image.Alignment = Element.ALIGN_CENTER;
                    // In iTextSharp, Border = 1 is the top edge only. FixedHeight 80 holds the
                    // 69-point image plus 5 points of padding above and below.
                    PdfPCell cell_image = new PdfPCell(image){
                        Colspan = 4, Border = 1,  HorizontalAlignment = Element.ALIGN_CENTER, 
                        PaddingTop = 5, PaddingBottom = 5 , PaddingLeft = 15 , PaddingRight = 15,  FixedHeight = 80
                    };
                    tableInside.AddCell(cell_image);
                    
                    // The two-line label mirrors the two-line labels above for a consistent row
                    // height.
                    insideCell46 = new PdfPCell(new Phrase("Recommended\r\nSafeguard(s):", contentTextLevel1c)) { Colspan = 1, BackgroundColor = altColor };
                    tableInside.AddCell(insideCell46);
                    // Each '|' in the safeguards text becomes a line break, so one XML string can
                    // list several safeguards.
                    insideCell47 = new PdfPCell(new Phrase(node["safeguards"].InnerText.Replace("|", "\r\n"), contentTextLevel1d)) { Colspan = 4};
                    tableInside.AddCell(insideCell47);

                    // A 5-span borderless row adds space under each finding inside its own table.
                    insideCell46 = new PdfPCell(new Phrase("\r\n")) { Colspan = 5, Border = 0 };
                    tableInside.AddCell(insideCell46);
                    // The counter rises after the table is built, so the next table shows the next
                    // number.
                    i = i + 1;
                    doc.Add(tableInside);
                    // When not licensed, the check fires once i reaches 3, right after the second
                    // table. Finding 1 sets i to 2, finding 2 sets i to 3, then the notice is
                    // added and the loop ends. The single & evaluates both sides but gives the
                    // same result for bools.
                    if (this.IsLicensed == false & i == 3)
                    {
                        // The notice uses the 20 pt subtitle font, and its body uses the italic
                        // table font.
                        Paragraph demoText = new Paragraph("Demonstration Notice\r\n", contentTextLevel1_SubTitle);
                        doc.Add(demoText);
                        demoText = new Paragraph("This free evaluation is only a small example of what alveRel HIPAA IT Automated Security Compliance Module can provide to your practice.\r\n\r\n", contentTableHeading);
                        doc.Add(demoText);
                        demoText = new Paragraph("Two (2) of a total of Thirty-Nine (39) issues have been provided to you in this demonstration. To see the full report, along with the Management and Supporting document, register for a license now!", contentTableHeading);                        
                        doc.Add(demoText);
                        // Leaves the foreach. The closing paragraph below is still added in every
                        // mode.
                        break;
                    }
                }//END IF
            }//END FOREACH LOOP


            //COPY WRITE NOTICE AND LOGOS
            intialTitleParagraph = new Paragraph("\r\n\r\nalveRel’s Automated HIPAA IT Security Compliance Module is a secure scanning tool that downloads to your computer system, scans your local, remote computers and network comparing them to the HIPAA Security Rule standards, and provides compliance reports that are published securely to your assigned portal.\u00A0 The Automated HIPAA IT Security Compliance Module has been tested against industry standard security vulnerabilities and has been designed with security embedded within the product’s architecture.\u00A0 The Automated HIPAA IT Security Compliance Module DOES NOT collect, transmit, manipulate, or otherwise alter Protected Health Information in any form or fashion.",
                contentTextLevel1d);
            intialTitleParagraph.Alignment = Element.ALIGN_CENTER;

            // The closing paragraph follows the findings whether the loop ended normally or at the
            // demo limit.
            doc.Add(intialTitleParagraph);

            //Flush the out into the document
            doc.Close();
            // doc.Close finishes the PDF structure. output.Close releases the file so
            // AddPageNumbers can read it and write it back.
            output.Close();

            //Lets add page numbers
            Thread.Sleep(1500);
            // The header date uses reportFormatHeader. AddPageNumbers overwrites the same path, so
            // the plain file now has headers and footers. The sleeps around the call do not change
            // any data.
            AddPageNumbers(lang_docName, reportTimeStamp.ToString(reportFormatHeader));
            Thread.Sleep(100);

            //
            // Do we encrypt it?
            // Full and Demo get encrypted
            if (licenseScheme == "full" || licenseScheme == "demo")
            {
                // The encrypted copy is built from the stamped file. The method returns the new
                // file's path.
                string generatedReport = EncryptSupportingDocument(lang_docName);
                Thread.Sleep(100);
                // The plain file is deleted only after the encrypted copy has been written, so
                // demo and full modes leave just the encrypted report.
                System.IO.File.Delete(lang_docName);
                // LAST_COMPLIANCE records the encrypted file's path. In unlicensed mode this key
                // is not touched.
                getSetRegValues.setRegistryKeys("LAST_COMPLIANCE", generatedReport);
            }
        }//END FUNCTION generateComplicaneReport

        //
        // Takes the already created generated report
        // then encrypts it and uses the encrypted
        // doc as the official document
        protected string EncryptSupportingDocument(string pdfFile)
        {
            // Reads the stored password, then writes an AES-256 copy of the given PDF under
            // Reports. Only printing is permitted in the copy.
            EncryptDecrypt encrypt = new EncryptDecrypt();
            string lang_logLocation = getSetRegValues.readRegistryKeyValues("MSP_LOG");
            // The MSP_PDF setting is passed through Decrypt to get the password text. The same
            // string is used below as both the user and the owner password.
            string pdf_pass = encrypt.Decrypt(getSetRegValues.readRegistryKeyValues("MSP_PDF"));
            
            // The name uses the same reportTimeStamp as the plain file, so the pair share their
            // minute stamp. It adds "(Encrypted)" and never has a "DEMO" prefix.
            string lang_docName = lang_logLocation + @"\Reports\HIPAA IT Security Risk Assessment Report (Encrypted) " + reportTimeStamp.ToString(reportFormat) + @".pdf";

            // The input opens read-only with FileShare.Read, and the output opens with
            // FileShare.None so no other process can open it during the write. Both are closed by
            // the using blocks before the caller deletes the source.
            using (Stream input = new FileStream(pdfFile, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (Stream output = new FileStream(lang_docName, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                // AES-256 encryption. PdfWriter.AllowPrinting is the only permission granted.
                PdfEncryptor.Encrypt(new PdfReader(input), output, PdfWriter.ENCRYPTION_AES_256, pdf_pass, pdf_pass, PdfWriter.AllowPrinting);
            }

            // The path returned is the one stored as LAST_COMPLIANCE by the caller.
            return lang_docName;
        }//END FUNCTION EncryptSupportingDocument

      //
        // This methods takes the PDF document created and adds
        // headers and footers to them
        protected void AddPageNumbers(string pdfFile, string headerDate)
        {
            // 
            // Support Registry for
            // any other registry keys for various versions
            string supportRegistry = "";

            // 
            // Let's check for license
            if (license == "false")
            { //Default install
                // Mirrors the license branches of generateComplicaneReport, but here it only picks
                // the company name used in the header and footer. The IsLicensed assignments
                // repeat the values set earlier, and the demo branch leaves IsLicensed unchanged.
                this.IsLicensed = false; //We default our functions to know what function to run
                //
                ////Default company information
                supportRegistry = "Demo-Company, Inc";
            }
            else if(license == "demo")
            { //Demo mode
                // Support Loads support
                supportRegistry = getSetRegValues.readRegistryKeyValues("MSP_OFFICE_NAME");                
            }
            else
            { //Loaded for Full mode
                // Full mode reads the company name from settings, just as demo mode does.
                this.IsLicensed = true; //We default our functions to know what function to run
                // Support Loads support
                supportRegistry = getSetRegValues.readRegistryKeyValues("MSP_OFFICE_NAME");               
            }

            // The whole file is read into memory first, so the same path can be overwritten once
            // stamping is done.
            Byte[] bytes = File.ReadAllBytes(pdfFile);
            iTextSharp.text.Font pageformat = iTextSharp.text.FontFactory.GetFont("Arial", 9,
                iTextSharp.text.Font.NORMAL,
                iTextSharp.text.BaseColor.Gray);
            using (var ms = new MemoryStream())
            {
                // The reader works from the byte array, not the file, and the stamper writes into
                // ms.
                var reader = new iTextSharp.text.pdf.PdfReader(bytes);
                using (var stamper = new iTextSharp.text.pdf.PdfStamper(reader, ms))
                {
                    // The page count is read once, so every footer shows the same total in "Page i
                    // of n". PdfReader page numbers start at 1.
                    int pages = reader.NumberOfPages;
                    // Four texts are drawn per page at fixed points on the 612 × 792 Letter page.
                    // Headers sit at y = 760 and footers at y = 20. Left texts start at x = 20,
                    // the right header ends at x = 590 and the right footer at x = 575.
                    // GetUnderContent draws beneath the existing page content.
                    for (int i = 1; i <= pages; i++)
                    {
                        //left-aligned header
                        ColumnText.ShowTextAligned(stamper.GetUnderContent(i),
                            iTextSharp.text.Element.ALIGN_LEFT,
                                new Phrase(supportRegistry + " -  HIPAA IT Security Risk Assessment Report", pageformat),
                                    20f, 760f, 0); 
                        
                        //right-aligned header
                        ColumnText.ShowTextAligned(stamper.GetUnderContent(i),
                            iTextSharp.text.Element.ALIGN_RIGHT,
                                new Phrase("Report Date: " + headerDate, pageformat),
                                    590f, 760f, 0);

                        //left-aligned footer
                        ColumnText.ShowTextAligned(stamper.GetUnderContent(i),
                            iTextSharp.text.Element.ALIGN_LEFT,
                                new Phrase(supportRegistry + " -  PROPRIETARY & CONFIDENTIAL", pageformat),
                                    20f, 20f, 0);
                        
                        //right-aligned footer
                        ColumnText.ShowTextAligned(stamper.GetUnderContent(i),
                            iTextSharp.text.Element.ALIGN_RIGHT,
                                new Phrase("Page " + i.ToString() + " of " + pages.ToString(), pageformat),
                                    575f, 20f, 0);
                    }
                }
                // Once the using block has disposed the stamper, the finished PDF is in ms.
                // MemoryStream.ToArray still returns the contents even after the stream is closed.
                bytes = ms.ToArray();
            }
            // Replaces the original file in a single write with the stamped bytes.
            File.WriteAllBytes(pdfFile, bytes);
        }//END FUNCTION AddPageNumbers

    }//END CLASS
}//END NAMESPACE
