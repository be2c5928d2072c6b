/*
 * Builds a landscape A4 PDF risk management plan from two inputs under the directory taken from
 * the registry: a scorecard text file that holds a score after each assessment id, and an XML file
 * of assessment entries. generateManagementPlan sorts every assessment with a nonzero score into
 * one of four risk levels by finding its id in fixed lists. It then writes a cover page, a scope
 * and definitions page, and one table per level, each row carrying two fillable form fields. After
 * closing the PDF it calls AddPageNumbers to stamp headers and footers into the same file, then
 * EncryptSupportingDocument to write a password-protected copy. Finally it deletes the plain file
 * and stores the encrypted path in the registry; both helpers depend on logDirectory, which only
 * the main method sets.
 */
using System;
using System.IO;
using System.Xml;
using System.Threading;
using iTextSharp.text;
using iTextSharp.text.pdf;
using iTextSharp.text.pdf.codec;
using iTextSharp.text.pdf.events;

namespace MelneVia
{
    /// <summary>
    /// An instance fixes its timestamp when it is created, so every file it writes shares one date
    /// suffix. A second call on the same instance reuses the same names, and FileMode.Create
    /// overwrites the earlier encrypted report.
    /// </summary>
    class Report_BuildManagementPlan
    {
        /// <summary>
        /// Supplies the base directory that every Settings and Reports path in this class is built
        /// on.
        /// </summary>
        private RegistryReadWrite regReadWrite = new RegistryReadWrite();
        /// <summary>
        /// Reads and writes named registry values: office details, image names, the stored PDF
        /// password and the last report path. Most values are read again at each place they are
        /// used rather than cached.
        /// </summary>
        private WorkWithRegistry getSetRegValues = new WorkWithRegistry();
        private WriteToDebug writeDebug = new WriteToDebug();
        /// <summary>
        /// Captured at construction, not per call; the plain file name, the encrypted file name and
        /// the header date all come from this one value.
        /// </summary>
        private DateTime reportTimeStamp = DateTime.Now;
        /// <summary>
        /// Month/day/year with slashes, used only for the "Report Date" text in each page header.
        /// </summary>
        private string reportFormatHeader = "MM/dd/yyyy";
        /// <summary>
        /// Used inside file names, so it has underscores and a hyphen and no slashes or colons,
        /// which Windows file names cannot hold.
        /// </summary>
        private string reportFormat = "MM_dd_yyyy-HH_mm";
        /// <summary>
        /// Empty until generateManagementPlan fills it. EncryptSupportingDocument builds its output
        /// path from it, so it must run after that method has set it.
        /// </summary>
        public string logDirectory = "";

        /// <summary>
        /// Runs in a fixed order: classify assessments, cover page, scope and definitions page, the
        /// four level tables, closing note, then stamping, encrypting, deleting and recording. A
        /// missing scorecard, XML file or image file throws out of the method before the encryption
        /// steps run.
        /// </summary>
        public void generateManagementPlan(string mainReportImage, string reportCreatedBy)
        {
            logDirectory = regReadWrite.getRegistryKey();
            // Read as one string. The lookups below are plain substring searches in it, and the
            // first occurrence of an id's text is the one used.
            string reportScoreCard = File.ReadAllText(logDirectory + "\\" + "Settings\\" + "PelreRenPro_mspsx.cfg");
            // Written under Reports with the timestamp suffix. This plain file is temporary and is
            // deleted once the encrypted copy exists.
            string mangPlanPath = logDirectory + "\\" + "Reports\\" + "HIPAA IT Security Risk Management Plan " + reportTimeStamp.ToString(reportFormat) + ".pdf";
            // A4.Rotate() gives a landscape page of 842 by 595 points. With 30-point side margins
            // the content width is 782 points, and the WidthPercentage values of the tables below
            // are taken from it.
            Document doc = new Document(PageSize.A4.Rotate(), 30, 30, 42, 35); //left margin, rt margin, top margin, bot margin
            // FileMode.Create replaces any file of the same name.
            FileStream output = new FileStream(mangPlanPath, FileMode.Create);
            // The writer must be attached before Open so that everything added to doc is written
            // to output.
            PdfWriter writer = PdfWriter.GetInstance(doc, output);
            doc.Open();

            Font fontCoverTitle = FontFactory.GetFont("Calibri", 28, Font.BOLD, BaseColor.Black);
            Font fontReg = FontFactory.GetFont("Calibri", 10, Font.NORMAL, BaseColor.Black);
            Font fontRegBold = FontFactory.GetFont("Calibri", 9, Font.BOLD, BaseColor.Black);
            // fontReg2 and fontTiny2 have identical settings; body text uses the first and the two
            // legal notices use the second.
            Font fontReg2 = FontFactory.GetFont("Calibri", 8, Font.NORMAL, BaseColor.Black);
            Font fontTiny2 = FontFactory.GetFont("Calibri", 8, Font.NORMAL, BaseColor.Black);


            string mangImgPath = "";
            BaseColor basColWhite = new BaseColor(255, 255, 255);
            // Blue fills every column header. Red, orange, yellow and green fill the banner rows
            // of the Very High, High, Medium and Low tables.
            BaseColor basColBlue = new BaseColor(0, 176, 240);
            BaseColor basColRed = new BaseColor(255, 0, 0);
            BaseColor basColOrange = new BaseColor(255, 192, 0);
            BaseColor basColYellow = new BaseColor(255, 255, 0);
            BaseColor basColGreen = new BaseColor(0, 176, 80);

            // Each list starts with ":, " so any id found in it has a positive index, which is why
            // the tests below use IndexOf > 0; an id not in a list gives -1. Matching is by
            // substring, so the check order Very High, High, Medium, Low decides ties. For
            // example, no_firewall_utilized is found in the High list before it could match inside
            // no_firewall_utilized_mid in the Medium list.
            string fromHostAssessVeryHigh = ":, user_password_not_set_to_expire: wifi_not_secure: missing_miscrosoft_patches: PasswordComplexity: backup_not_encrypted: email_encryption_in_use: shared_username_password: unsupported_OS: missing_apps_patch: server_unencrypted: antimalware_not_found: antimalware_not_on: antimalware_not_uptodate: server_unencrypted: Browser_Out_Of_Date: MSP_CREDIT_PAY: ";
            string fromHostAssessHigh = ":, user_guest_account_is_enabled: localAccountMgmtPolicy: MaxBadPasswordsAllowed: home_version_detected: no_firewall_utilized: ";
            string fromHostAssessMedium = ":, user_login_30_days: screen_lock_status: screen_lock_time: localLoginPolicy: localLogoffPolicy: localFilterPlatform: localHandleManipulation: UserIsAdministrator: ports_opened: remote_access_enabled: guest_wifi: autorun_autoplay: usb_in_use: wpa2_personal: single_wifiband_detected: MPMS_Store: MPMS_Password: MPMS_Schedule: no_firewall_utilized_mid: ";
            string fromHostAssessLow = ":, MinPasswordAge: account_lockout_dur: computers_on_workgroup: ";
            // Each collects the ids of scored assessments for one level, each followed by "|", in
            // the order the XML lists them. The table loops split them back apart.
            string assessedArrayVeryHigh = "";
            string assessedArrayHigh = "";
            string assessedArrayMedium = "";
            string assessedArrayLow = "";

            // Running finding number shared by all four tables. Numbering continues across levels,
            // and the form field names built from it stay distinct within the document.
            int i = 1;

            XmlDocument xmlDoc = new XmlDocument();
            string fileContents = "";
            // Every assessment node must have assess_id, assess_finding, assess_std, score and
            // safeguards child elements. If one is missing, the indexer returns null and the
            // InnerText access throws.
            fileContents = File.ReadAllText(logDirectory + "\\" + "Settings\\" + "msp_analysis.xml");
            xmlDoc.LoadXml(fileContents);

            // Node order here sets the row order inside each level table.
            XmlNodeList itemList = xmlDoc.SelectNodes("/PelreRenAgent/Device_Hardening/assessment");
            string assessScore = "";
            foreach (XmlNode item in itemList)
            {
                if (reportScoreCard.IndexOf(item["assess_id"].InnerText) >= 0)
                {
                    // This takes up to 10 characters after the id and keeps only the part before the
                    // first ";". The score plus its ";" must fit in those 10 characters.
                    int scoreStart = reportScoreCard.IndexOf(item["assess_id"].InnerText) + item["assess_id"].InnerText.Length;
                    // Near the end of the scorecard the window shrinks to what is left, so
                    // Substring never runs past the end. For example, with 4 characters remaining
                    // after the id, the window is 4 characters long.
                    assessScore = reportScoreCard.Substring(scoreStart, Math.Min(10, reportScoreCard.Length - scoreStart));
                    // With scorecard text "...usb_in_use3;screen...", the window is "3;screen_l"
                    // and the score is "3". If the window holds no ";", IndexOf returns -1 and
                    // Substring throws.
                    assessScore = assessScore.Substring(0, assessScore.IndexOf(";"));
                }
                else
                {
                    // An id missing from the scorecard is treated like an explicit zero and left
                    // out of the plan.
                    assessScore = "0";
                }
                // Only the exact text "0" is excluded. A nonzero score whose id is in none of the
                // four lists is dropped without any row.
                if (assessScore != "0")
                {
                    // An id that appears in several XML nodes is appended once per node, and each
                    // copy later matches every one of those nodes. Two such nodes therefore yield
                    // four rows.
                    if (fromHostAssessVeryHigh.IndexOf(item["assess_id"].InnerText) > 0)
                    {
                        assessedArrayVeryHigh = assessedArrayVeryHigh + item["assess_id"].InnerText + "|";
                    }
                    else if (fromHostAssessHigh.IndexOf(item["assess_id"].InnerText) > 0)
                    {
                        assessedArrayHigh = assessedArrayHigh + item["assess_id"].InnerText + "|";
                    }
                    else if (fromHostAssessMedium.IndexOf(item["assess_id"].InnerText) > 0)
                    {
                        assessedArrayMedium = assessedArrayMedium + item["assess_id"].InnerText + "|";
                    }
                    else if (fromHostAssessLow.IndexOf(item["assess_id"].InnerText) > 0)
                    {
                        assessedArrayLow = assessedArrayLow + item["assess_id"].InnerText + "|";
                    }
                }
            }
            System.Threading.Thread.Sleep(2500);
            // A custom logo means the file named by MSP_LOGO_IMG exists under
            // Settings\MSP_Img\logo and is not the default logo file. The same test is repeated
            // before the office details block, so the top spacing and the logo layout always
            // agree.
            if (File.Exists(logDirectory + "\\" + "Settings\\" + "MSP_Img\\logo\\" + getSetRegValues.readRegistryKeyValues("MSP_LOGO_IMG")) && getSetRegValues.readRegistryKeyValues("MSP_LOGO_IMG") != "PelreRen_logo.png")
            {
                //custom logo - small top spacing
                Paragraph spacerPara = new Paragraph("\r\n");
                doc.Add(spacerPara);
            }
            else
            {
                //no custom logo - larger top spacing
                Paragraph spacerPara = new Paragraph("\r\n\r\n");
                doc.Add(spacerPara);
            }
            #region "---Page 1 (Cover)---"

            //display cover page for Management Plan
            writeDebug.writeToDebug("\t\t\tInserting reports image (custom or default).");

            // The name must have at least nine characters. The first five are kept, "_Landscape"
            // is inserted, and the next four follow, so "cover.png" becomes "cover_Landscape.png".
            // A shorter name throws, and characters past the ninth are dropped.
            string imgRep = getSetRegValues.readRegistryKeyValues("MSP_IMG_REPORT");
            string imgRepLeft = imgRep.Substring(0, 5);
            string imgRepRight = imgRep.Substring(5, 4);
            string imgRepLandscape = imgRepLeft + "_Landscape" + imgRepRight;
            // Loaded from Settings\MSP_Img\cover; the landscape variant must exist there or
            // GetInstance throws.
            Image mainReportImg2 = Image.GetInstance(logDirectory + "\\" + "Settings\\" + "MSP_Img\\cover\\" + imgRepLandscape);
            mainReportImg2.Alignment = Element.ALIGN_CENTER;
            doc.Add(mainReportImg2);

            Paragraph histPara2 = new Paragraph("HIPAA IT Security Risk Management Plan", fontCoverTitle);
            histPara2.Alignment = Element.ALIGN_CENTER;
            doc.Add(histPara2);

            // Blank lines in the small font add a fixed gap between the title and the office
            // details.
            Paragraph histPara6 = new Paragraph("\r\n\r\n", fontReg2);
            histPara6.Alignment = Element.ALIGN_CENTER;
            doc.Add(histPara6);

            if (File.Exists(logDirectory + "\\" + "Settings\\" + "MSP_Img\\logo\\" + getSetRegValues.readRegistryKeyValues("MSP_LOGO_IMG")) && getSetRegValues.readRegistryKeyValues("MSP_LOGO_IMG") != "PelreRen_logo.png")
            {
                //display company info next to logo
                PdfPTable logoTable = new PdfPTable(2);
                logoTable.WidthPercentage = 80; //percentage
                logoTable.HorizontalAlignment = Element.ALIGN_CENTER;
                logoTable.SpacingAfter = 10f;
                float[] logoTableWidths = new float[2]; //cols tbl
                logoTableWidths[0] = 300f;
                logoTableWidths[1] = 300f;
                logoTable.SetWidths(logoTableWidths);

                //resize image to fit on document -------
                System.Drawing.Bitmap bm = new System.Drawing.Bitmap(logDirectory + "\\" + "Settings\\" + "MSP_Img\\logo\\" + getSetRegValues.readRegistryKeyValues("MSP_LOGO_IMG"));
                float width = bm.Width;
                float height = bm.Height;
                bm.Dispose();
                float wH = 0;
                float wW = 0;

                // Caps the longer side and keeps the aspect ratio: wide logos are capped at 100
                // wide, all others, square included, at 75 tall. (1 - (w-100)/w) equals 100/w, so
                // a 400x200 logo becomes 100x50 and a 150x300 logo becomes 37.5x75. A logo already
                // within the cap keeps its pixel numbers.
                if (width > height)
                {
                    if (width > (100))
                    {
                        wW = 100; //100 on pdf
                        wH = (1 - ((width - 100) / width)) * height;
                    }
                    else
                    {
                        wW = width;
                        wH = height;
                    }
                }
                else
                {
                    if (height > (75))
                    {
                        wH = 75;
                        wW = (1 - ((height - 75) / height)) * width;
                    }
                    else
                    {
                        wW = width;
                        wH = height;
                    }
                }

                Image img = Image.GetInstance(logDirectory + "\\" + "Settings\\" + "MSP_Img\\logo\\" + getSetRegValues.readRegistryKeyValues("MSP_LOGO_IMG"));
                // The pixel-based numbers from above are used directly as the drawn size in
                // points.
                img.ScaleAbsolute(wW, wH);
                logoTable.AddCell(new PdfPCell(img) { Rowspan = 9, HorizontalAlignment = PdfPCell.ALIGN_RIGHT, BorderWidth = 0 });
                logoTable.AddCell(new PdfPCell(new Phrase(getSetRegValues.readRegistryKeyValues("MSP_OFFICE_NAME"))) { BorderWidth = 0 });
                logoTable.AddCell(new PdfPCell(new Phrase(getSetRegValues.readRegistryKeyValues("MSP_OFFICE_ADDRESS"))) { BorderWidth = 0 });
                // City, state and ZIP share one line, separated by two spaces.
                logoTable.AddCell(new PdfPCell(new Phrase(getSetRegValues.readRegistryKeyValues("MSP_OFFICE_CITY") + "  " + getSetRegValues.readRegistryKeyValues("MSP_OFFICE_STATE") + "  " + getSetRegValues.readRegistryKeyValues("MSP_OFFICE_ZIP"))) { BorderWidth = 0 });
                logoTable.AddCell(new PdfPCell(new Phrase(getSetRegValues.readRegistryKeyValues("MSP_OFFICE_PHONE"))) { BorderWidth = 0 });
                doc.Add(logoTable);
            }
            else
            {
                //display company info right under main title
                PdfPTable logoTable = new PdfPTable(1);
                logoTable.WidthPercentage = 80; //percentage
                logoTable.HorizontalAlignment = Element.ALIGN_CENTER;
                logoTable.SpacingAfter = 10f;
                float[] logoTableWidths = new float[1]; //cols tbl
                logoTableWidths[0] = 600f;
                logoTable.SetWidths(logoTableWidths);
                logoTable.AddCell(new PdfPCell(new Phrase(getSetRegValues.readRegistryKeyValues("MSP_OFFICE_NAME"))) { HorizontalAlignment = Element.ALIGN_CENTER, BorderWidth = 0 });
                logoTable.AddCell(new PdfPCell(new Phrase(getSetRegValues.readRegistryKeyValues("MSP_OFFICE_ADDRESS"))) { HorizontalAlignment = Element.ALIGN_CENTER, BorderWidth = 0 });
                logoTable.AddCell(new PdfPCell(new Phrase(getSetRegValues.readRegistryKeyValues("MSP_OFFICE_CITY") + "  " + getSetRegValues.readRegistryKeyValues("MSP_OFFICE_STATE") + "  " + getSetRegValues.readRegistryKeyValues("MSP_OFFICE_ZIP"))) { HorizontalAlignment = Element.ALIGN_CENTER, BorderWidth = 0 });
                logoTable.AddCell(new PdfPCell(new Phrase(getSetRegValues.readRegistryKeyValues("MSP_OFFICE_PHONE"))) { HorizontalAlignment = Element.ALIGN_CENTER, BorderWidth = 0 });
                doc.Add(logoTable);
            }
            //--------- End logo or no logo ---------

            Paragraph histPara3 = new Paragraph("\r\nGenerated By: " + getSetRegValues.readRegistryKeyValues("MSP_SECURITY_OFFICER"), fontReg);
            histPara3.Alignment = Element.ALIGN_CENTER;
            doc.Add(histPara3);

            // Wrapped in a borderless single-cell table 90% wide. Every text block that follows
            // uses the same pattern, so body text gets the same centred width.
            Paragraph histPara42 = new Paragraph("\r\n\r\nCONFIDENTIALITY NOTE: The information contained in this report document is for the exclusive use of the client specified above and may contain confidential, privileged and non-disclosable information. If the recipient of this report is not the client or addressee, such recipient is strictly prohibited from reading, photocopying, distributing or otherwise using this report or its contents in any way.", fontTiny2);
            PdfPTable histTable10 = new PdfPTable(1);
            PdfPCell histCell5 = new PdfPCell(histPara42);
            histCell5.BorderWidth = 0;
            histTable10.WidthPercentage = 90;
            histTable10.HorizontalAlignment = Element.ALIGN_CENTER;
            histTable10.AddCell(histCell5);
            doc.Add(histTable10);

            // The cover ends here; scope and definitions follow on the second page.
            doc.NewPage();

            //Section 2 Scope
            Paragraph histPara7 = new Paragraph("\r\nScope:\r\n\r\n", fontRegBold);
            PdfPTable histTable1 = new PdfPTable(1);
            PdfPCell histCell1 = new PdfPCell(histPara7);
            histCell1.BorderWidth = 0;
            histTable1.WidthPercentage = 90;
            histTable1.HorizontalAlignment = Element.ALIGN_CENTER;
            histTable1.AddCell(histCell1);
            doc.Add(histTable1);

            Paragraph histPara8 = new Paragraph("The scope of this security risk management process covers the technical (IT related) processes that enable and govern ePHI that is received, created, maintained or transmitted.\r\n\r\n\r\n", fontReg2);
            PdfPTable histTable2 = new PdfPTable(1);
            PdfPCell histCell2 = new PdfPCell(histPara8);
            histCell2.BorderWidth = 0;
            histTable2.WidthPercentage = 90;
            histTable2.HorizontalAlignment = Element.ALIGN_CENTER;
            histTable2.AddCell(histCell2);
            doc.Add(histTable2);

            //Section 3 Key Definitions

            Paragraph histPara9 = new Paragraph("Key Definitions:\r\n\r\n", fontRegBold);
            PdfPTable histTable3 = new PdfPTable(1);
            PdfPCell histCell3 = new PdfPCell(histPara9);
            histCell3.BorderWidth = 0;
            histTable3.WidthPercentage = 90;
            histTable3.HorizontalAlignment = Element.ALIGN_CENTER;
            histTable3.AddCell(histCell3);
            doc.Add(histTable3);

            Paragraph histPara10 = new Paragraph("Electronic Protected Health Information (ePHI):  Any individually identifiable health information protected by HIPAA that is transmitted by or stored in electronic media.\r\n\r\n\r\n", fontReg2);
            PdfPTable histTable4 = new PdfPTable(1);
            PdfPCell histCell4 = new PdfPCell(histPara10);
            histCell4.BorderWidth = 0;
            histTable4.WidthPercentage = 90;
            histTable4.HorizontalAlignment = Element.ALIGN_CENTER;
            histTable4.AddCell(histCell4);
            doc.Add(histTable4);

            Paragraph histPara11 = new Paragraph("Risk:  The likelihood that a threat will exploit a vulnerability, and the impact of that event on the confidentiality, availability, and integrity of ePHI, other confidential or proprietary electronic information, and other system assets.\r\n\r\n\r\n", fontReg2);
            PdfPTable histTable5 = new PdfPTable(1);
            PdfPCell histCell5a = new PdfPCell(histPara11);
            histCell5a.BorderWidth = 0;
            histTable5.WidthPercentage = 90;
            histTable5.HorizontalAlignment = Element.ALIGN_CENTER;
            histTable5.AddCell(histCell5a);
            doc.Add(histTable5);

            Paragraph histPara12 = new Paragraph("Risk Management Team: Individuals who are knowledgeable about the Organization’s HIPAA Privacy, Security and HITECH policies, procedures, training program, computer system set up, and technical security controls, and who are responsible for the risk management process and procedures outlined below. This team is generally comprised of the Information Security Officer, Physical Plant Security Officer, Systems Analyst(s), Privacy Officer, Risk Manager, Compliance Officer, Chief Information Officer, and Security/Technology subject matter experts.\r\n\r\n\r\n", fontReg2);
            PdfPTable histTable6 = new PdfPTable(1);
            PdfPCell histCell6 = new PdfPCell(histPara12);
            histCell6.BorderWidth = 0;
            histTable6.WidthPercentage = 90;
            histTable6.HorizontalAlignment = Element.ALIGN_CENTER;
            histTable6.AddCell(histCell6);
            doc.Add(histTable6);

            Paragraph histPara13a = new Paragraph("Risk Assessment:  The process:\r\n\r\n", fontReg2);
            PdfPTable histTable7a = new PdfPTable(1);
            PdfPCell histCell7a = new PdfPCell(histPara13a);
            histCell7a.BorderWidth = 0;
            histTable7a.WidthPercentage = 90;
            histTable7a.HorizontalAlignment = Element.ALIGN_CENTER;
            histTable7a.AddCell(histCell7a);
            doc.Add(histTable7a);

            // Leading spaces and a fixed line break indent the bullet and its wrapped second line.
            // Because the break is fixed, the layout depends on the cell width staying the same.
            Paragraph histPara13b = new Paragraph("      •  Identifies the risks to information system security and determines the probability of occurrence and the resulting impact for each threat/vulnerability\r\n         pair identified given the security controls in place; \r\n\r\n", fontReg2);
            PdfPTable histTable7b = new PdfPTable(1);
            PdfPCell histCell7b = new PdfPCell(histPara13b);
            histCell7b.BorderWidth = 0;
            histTable7b.WidthPercentage = 90;
            histTable7b.HorizontalAlignment = Element.ALIGN_CENTER;
            histTable7b.AddCell(histCell7b);
            doc.Add(histTable7b);

            Paragraph histPara13c = new Paragraph("      •  Prioritizes risks; and\r\n\r\n", fontReg2);
            PdfPTable histTable7c = new PdfPTable(1);
            PdfPCell histCell7c = new PdfPCell(histPara13c);
            histCell7c.BorderWidth = 0;
            histTable7c.WidthPercentage = 90;
            histTable7c.HorizontalAlignment = Element.ALIGN_CENTER;
            histTable7c.AddCell(histCell7c);
            doc.Add(histTable7c);

            Paragraph histPara13d = new Paragraph("      •  Results in recommended possible actions/controls that could reduce or offset the determined risk.\r\n\r\n", fontReg2);
            PdfPTable histTable7d = new PdfPTable(1);
            PdfPCell histCell7d = new PdfPCell(histPara13d);
            histCell7d.BorderWidth = 0;
            histTable7d.WidthPercentage = 90;
            histTable7d.HorizontalAlignment = Element.ALIGN_CENTER;
            histTable7d.AddCell(histCell7d);
            doc.Add(histTable7d);

            Paragraph histPara13e = new Paragraph("Risk Management Plan:  The Management Plan is a special presentation of Issues and Risk by their criticality. The Management Plan provides guidance for which issues to address by priority. Fixing lower issues will not affect the overall risk score, but will affect the overall issue score. Overall risk is mitigated by fixing issues with higher risk scores first.", fontReg2);
            PdfPTable histTable7e = new PdfPTable(1);
            PdfPCell histCell7e = new PdfPCell(histPara13e);
            histCell7e.BorderWidth = 0;
            histTable7e.WidthPercentage = 90;
            histTable7e.HorizontalAlignment = Element.ALIGN_CENTER;
            histTable7e.AddCell(histCell7e);
            doc.Add(histTable7e);
            // The Very High table always starts on a fresh page.
            doc.NewPage();
            #endregion

            //START OF THE Management PLAN FOR VERY HIGH

            PdfPTable table = new PdfPTable(6);
            table.WidthPercentage = 95; //percentage
            table.HorizontalAlignment = Element.ALIGN_CENTER;
            table.SpacingAfter = 10f;
            // These are relative widths that sum to 820. At 95% of 782 points the table is about
            // 743 points wide, so the safeguards column (220 of 820) gets about 199 points.
            float[] widths = new float[6]; //cols tbl
            widths[0] = 100f;
            widths[1] = 125f;
            widths[2] = 100f;
            widths[3] = 220f;
            widths[4] = 200f;
            widths[5] = 75f;

            table.SetWidths(widths);
            // The banner cell spans the row above the header cells; its colour marks the level.
            PdfPCell cell2 = new PdfPCell(new Phrase("Risk Level = Very High", fontRegBold));
            cell2.BackgroundColor = basColRed;
            cell2.Colspan = 7; //span full page
            cell2.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell2);
            PdfPCell headerTitleCell12 = new PdfPCell(new Phrase("Finding #", fontRegBold));
            headerTitleCell12.BackgroundColor = basColBlue;
            headerTitleCell12.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(headerTitleCell12);
            PdfPCell headerTitleCell13 = new PdfPCell(new Phrase("HIPAA Rule & Vulnerability", fontRegBold));
            headerTitleCell13.BackgroundColor = basColBlue;
            headerTitleCell13.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(headerTitleCell13);
            PdfPCell headerTitleCell14 = new PdfPCell(new Phrase("Risk Score", fontRegBold));
            headerTitleCell14.BackgroundColor = basColBlue;
            headerTitleCell14.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(headerTitleCell14);
            PdfPCell headerTitleCell15 = new PdfPCell(new Phrase("Recommended Safeguard(s)", fontRegBold));
            headerTitleCell15.BackgroundColor = basColBlue;
            headerTitleCell15.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(headerTitleCell15);
            PdfPCell headerTitleCell16 = new PdfPCell(new Phrase("Status", fontRegBold));
            headerTitleCell16.BackgroundColor = basColBlue;
            headerTitleCell16.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(headerTitleCell16);
            PdfPCell headerTitleCell17 = new PdfPCell(new Phrase("Completed\r\nBy", fontRegBold));
            headerTitleCell17.BackgroundColor = basColBlue;
            headerTitleCell17.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(headerTitleCell17);
            // The trailing "|" leaves an empty final entry, which matches only an assessment whose
            // id text is empty. A level with no ids still gets its banner and header row.
            string[] assessIDArray = assessedArrayVeryHigh.Split('|');
            foreach (string assessID in assessIDArray)
            {
                // The full node list is fetched and scanned again for each id, so rows follow the
                // order of the collected ids rather than the XML order within this loop.
                XmlNodeList itemList2 = xmlDoc.SelectNodes("/PelreRenAgent/Device_Hardening/assessment");

                foreach (XmlNode item in itemList2)
                {
                    // This is an exact comparison, unlike the substring tests used when
                    // classifying.
                    if (item["assess_id"].InnerText == assessID)
                    {
                        // The cell pairs the running number with the finding text, e.g. "Finding
                        // 5:" followed by that text on the next line.
                        PdfPCell cell3 = new PdfPCell(new Phrase("Finding " + i.ToString() + ":\r\n" + item["assess_finding"].InnerText, fontReg2));
                        cell3.BackgroundColor = basColWhite;
                        cell3.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(cell3);
                        // Pipe characters are removed from the rule text and from the safeguard
                        // text before they are shown.
                        PdfPCell cell4 = new PdfPCell(new Phrase(item["assess_std"].InnerText.Replace("|", ""), fontReg2));
                        cell4.BackgroundColor = basColWhite;
                        cell4.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(cell4);

                        // Uses the XML node's score element, not the number read from the
                        // scorecard. A score of 3 loads "3.png" from pdf_img, and a score with no
                        // image file throws.
                        mangImgPath = item["score"].InnerText + ".png";
                        Image img = Image.GetInstance(logDirectory + "\\" + "Settings\\" + "MSP_Img\\pdf_img\\" + mangImgPath);
                        // Every score image is drawn at 85 by 50 points, whatever its pixel size.
                        img.ScaleAbsolute(85f, 50f);
                        img.Alignment = Element.ALIGN_CENTER;
                        PdfPCell cell5 = new PdfPCell(img);
                        // Only the top edge of the image cell gets a border.
                        cell5.Border = Rectangle.TOP_BORDER;
                        cell5.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        cell5.PaddingTop = 1;
                        cell5.PaddingBottom = 1;
                        cell5.PaddingLeft = 1;
                        cell5.PaddingRight = 1;
                        table.AddCell(cell5);
                        PdfPCell cell6 = new PdfPCell(new Phrase(item["safeguards"].InnerText.Replace("|", ""), fontReg2));
                        cell6.BackgroundColor = basColWhite;
                        cell6.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(cell6);
                        // The constructor rectangle only seeds the field; FieldPositioningEvents
                        // places the widget over the cell when the row is drawn. The suffix i
                        // keeps names distinct, so the third finding gets cellTextBox1_3 and
                        // cellTextBox2_3. Rotation 90 matches the page rotation that A4.Rotate()
                        // sets.
                        TextField textChkbox4 = new TextField(writer, new Rectangle(200, 100), "cellTextBox1_" + i.ToString());
                        textChkbox4.Options = TextField.MULTILINE;
                        textChkbox4.FontSize = 8;
                        textChkbox4.Rotation = 90;
                        // The cell holds only a space. Its height comes from the other cells in
                        // the row, and the field fills whatever area the cell ends up with.
                        PdfPCell cell7 = new PdfPCell(new Phrase(" ", fontReg2));
                        FieldPositioningEvents tableEvent4 = new FieldPositioningEvents(writer, textChkbox4.GetTextField());
                        cell7.CellEvent = tableEvent4;
                        cell7.BackgroundColor = basColWhite;
                        table.AddCell(cell7);

                        TextField textChkbox5 = new TextField(writer, new Rectangle(75, 200), "cellTextBox2_" + i.ToString());
                        textChkbox5.Options = TextField.MULTILINE;
                        textChkbox5.FontSize = 8;
                        textChkbox5.Rotation = 90;
                        PdfPCell cell8 = new PdfPCell(new Phrase("", fontReg2));
                        FieldPositioningEvents tableEvent5 = new FieldPositioningEvents(writer, textChkbox5.GetTextField());
                        cell8.CellEvent = tableEvent5;
                        cell8.BackgroundColor = basColWhite;
                        table.AddCell(cell8);
                        // Advances only when a row is written, so finding numbers have no gaps.
                        i++;
                    }
                }
            }
            // Rows that do not fit on the current page continue on following pages.
            doc.Add(table);
            doc.NewPage();
            //ENDING OF THE Management PLAN FOR VERY HIGH

            //START OF THE Management PLAN FOR HIGH

            table = new PdfPTable(6);
            // This and the later tables reuse the Very High width array but take 97% of the
            // content width instead of 95%.
            table.WidthPercentage = 97; //percentage
            table.HorizontalAlignment = Element.ALIGN_CENTER;
            table.SpacingAfter = 10f;
            table.SetWidths(widths);
            // Same structure as the Very High table with an orange banner. The finding numbers
            // continue from the previous level, so after three Very High rows the first High row
            // is Finding 4.
            cell2 = new PdfPCell(new Phrase("Risk Level = High", fontRegBold));
            cell2.BackgroundColor = basColOrange;
            cell2.Colspan = 7; //span full page
            cell2.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell2);
            headerTitleCell12 = new PdfPCell(new Phrase("Finding #", fontRegBold));
            headerTitleCell12.BackgroundColor = basColBlue;
            headerTitleCell12.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(headerTitleCell12);
            headerTitleCell13 = new PdfPCell(new Phrase("HIPAA Rule & Vulnerability", fontRegBold));
            headerTitleCell13.BackgroundColor = basColBlue;
            headerTitleCell13.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(headerTitleCell13);
            headerTitleCell14 = new PdfPCell(new Phrase("Risk Score", fontRegBold));
            headerTitleCell14.BackgroundColor = basColBlue;
            headerTitleCell14.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(headerTitleCell14);
            headerTitleCell15 = new PdfPCell(new Phrase("Recommended Safeguard(s)", fontRegBold));
            headerTitleCell15.BackgroundColor = basColBlue;
            headerTitleCell15.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(headerTitleCell15);
            headerTitleCell16 = new PdfPCell(new Phrase("Status", fontRegBold));
            headerTitleCell16.BackgroundColor = basColBlue;
            headerTitleCell16.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(headerTitleCell16);
            headerTitleCell17 = new PdfPCell(new Phrase("Completed\r\nBy", fontRegBold));
            headerTitleCell17.BackgroundColor = basColBlue;
            headerTitleCell17.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(headerTitleCell17);
            // Holds the High ids collected during classification, in XML order.
            string[] assessIDArray2 = assessedArrayHigh.Split('|');
            foreach (string assessID in assessIDArray2)
            {
                XmlNodeList itemList2 = xmlDoc.SelectNodes("/PelreRenAgent/Device_Hardening/assessment");

                foreach (XmlNode item in itemList2)
                {
                    if (item["assess_id"].InnerText == assessID)
                    {
                        PdfPCell cell3 = new PdfPCell(new Phrase("Finding " + i.ToString() + ":\r\n" + item["assess_finding"].InnerText, fontReg2));
                        cell3.BackgroundColor = basColWhite;
                        cell3.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(cell3);
                        PdfPCell cell4 = new PdfPCell(new Phrase(item["assess_std"].InnerText.Replace("|", ""), fontReg2));
                        cell4.BackgroundColor = basColWhite;
                        cell4.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(cell4);

                        mangImgPath = item["score"].InnerText + ".png";
                        Image img = Image.GetInstance(logDirectory + "\\" + "Settings\\" + "MSP_Img\\pdf_img\\" + mangImgPath);
                        img.ScaleAbsolute(85f, 50f);
                        img.Alignment = Element.ALIGN_CENTER;
                        PdfPCell cell5 = new PdfPCell(img);
                        cell5.Border = Rectangle.TOP_BORDER;
                        cell5.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        cell5.PaddingTop = 1;
                        cell5.PaddingBottom = 1;
                        cell5.PaddingLeft = 1;
                        cell5.PaddingRight = 1;
                        table.AddCell(cell5);
                        PdfPCell cell6 = new PdfPCell(new Phrase(item["safeguards"].InnerText.Replace("|", ""), fontReg2));
                        cell6.BackgroundColor = basColWhite;
                        cell6.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(cell6);
                        TextField textChkbox4 = new TextField(writer, new Rectangle(200, 100), "cellTextBox1_" + i.ToString());
                        textChkbox4.Options = TextField.MULTILINE;
                        textChkbox4.FontSize = 8;
                        textChkbox4.Rotation = 90;
                        PdfPCell cell7 = new PdfPCell(new Phrase(" ", fontReg2));
                        FieldPositioningEvents tableEvent4 = new FieldPositioningEvents(writer, textChkbox4.GetTextField());
                        cell7.CellEvent = tableEvent4;
                        cell7.BackgroundColor = basColWhite;
                        table.AddCell(cell7);

                        TextField textChkbox5 = new TextField(writer, new Rectangle(75, 200), "cellTextBox2_" + i.ToString());
                        textChkbox5.Options = TextField.MULTILINE;
                        textChkbox5.FontSize = 8;
                        textChkbox5.Rotation = 90;
                        PdfPCell cell8 = new PdfPCell(new Phrase("", fontReg2));
                        FieldPositioningEvents tableEvent5 = new FieldPositioningEvents(writer, textChkbox5.GetTextField());
                        cell8.CellEvent = tableEvent5;
                        cell8.BackgroundColor = basColWhite;
                        table.AddCell(cell8);
                        i++;
                    }
                }
            }
            doc.Add(table);
            doc.NewPage();
            //ENDING OF THE Management PLAN FOR HIGH

            //START OF THE Management PLAN FOR MEDIUM

            table = new PdfPTable(6);
            table.WidthPercentage = 97; //percentage
            table.HorizontalAlignment = Element.ALIGN_CENTER;
            table.SpacingAfter = 10f;
            table.SetWidths(widths);
            // Same structure again, with a yellow banner for the Medium level.
            cell2 = new PdfPCell(new Phrase("Risk Level = Medium", fontRegBold));
            cell2.BackgroundColor = basColYellow;
            cell2.Colspan = 7; //span full page
            cell2.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell2);
            headerTitleCell12 = new PdfPCell(new Phrase("Finding #", fontRegBold));
            headerTitleCell12.BackgroundColor = basColBlue;
            headerTitleCell12.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(headerTitleCell12);
            headerTitleCell13 = new PdfPCell(new Phrase("HIPAA Rule & Vulnerability", fontRegBold));
            headerTitleCell13.BackgroundColor = basColBlue;
            headerTitleCell13.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(headerTitleCell13);
            headerTitleCell14 = new PdfPCell(new Phrase("Risk Score", fontRegBold));
            headerTitleCell14.BackgroundColor = basColBlue;
            headerTitleCell14.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(headerTitleCell14);
            headerTitleCell15 = new PdfPCell(new Phrase("Recommended Safeguard(s)", fontRegBold));
            headerTitleCell15.BackgroundColor = basColBlue;
            headerTitleCell15.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(headerTitleCell15);
            headerTitleCell16 = new PdfPCell(new Phrase("Status", fontRegBold));
            headerTitleCell16.BackgroundColor = basColBlue;
            headerTitleCell16.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(headerTitleCell16);
            headerTitleCell17 = new PdfPCell(new Phrase("Completed\r\nBy", fontRegBold));
            headerTitleCell17.BackgroundColor = basColBlue;
            headerTitleCell17.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(headerTitleCell17);
            // Holds the Medium ids collected during classification, in XML order.
            string[] assessIDArray3 = assessedArrayMedium.Split('|');
            foreach (string assessID in assessIDArray3)
            {
                XmlNodeList itemList2 = xmlDoc.SelectNodes("/PelreRenAgent/Device_Hardening/assessment");

                foreach (XmlNode item in itemList2)
                {
                    if (item["assess_id"].InnerText == assessID)
                    {
                        PdfPCell cell3 = new PdfPCell(new Phrase("Finding " + i.ToString() + ":\r\n" + item["assess_finding"].InnerText, fontReg2));
                        cell3.BackgroundColor = basColWhite;
                        cell3.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(cell3);
                        PdfPCell cell4 = new PdfPCell(new Phrase(item["assess_std"].InnerText.Replace("|", ""), fontReg2));
                        cell4.BackgroundColor = basColWhite;
                        cell4.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(cell4);

                        mangImgPath = item["score"].InnerText + ".png";
                        Image img = Image.GetInstance(logDirectory + "\\" + "Settings\\" + "MSP_Img\\pdf_img\\" + mangImgPath);
                        img.ScaleAbsolute(85f, 50f);
                        img.Alignment = Element.ALIGN_CENTER;
                        PdfPCell cell5 = new PdfPCell(img);
                        cell5.Border = Rectangle.TOP_BORDER;
                        cell5.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        cell5.PaddingTop = 1;
                        cell5.PaddingBottom = 1;
                        cell5.PaddingLeft = 1;
                        cell5.PaddingRight = 1;
                        table.AddCell(cell5);
                        PdfPCell cell6 = new PdfPCell(new Phrase(item["safeguards"].InnerText.Replace("|", ""), fontReg2));
                        cell6.BackgroundColor = basColWhite;
                        cell6.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(cell6);
                        TextField textChkbox4 = new TextField(writer, new Rectangle(200, 100), "cellTextBox1_" + i.ToString());
                        textChkbox4.Options = TextField.MULTILINE;
                        textChkbox4.FontSize = 8;
                        textChkbox4.Rotation = 90;
                        PdfPCell cell7 = new PdfPCell(new Phrase(" ", fontReg2));
                        FieldPositioningEvents tableEvent4 = new FieldPositioningEvents(writer, textChkbox4.GetTextField());
                        cell7.CellEvent = tableEvent4;
                        cell7.BackgroundColor = basColWhite;
                        table.AddCell(cell7);

                        TextField textChkbox5 = new TextField(writer, new Rectangle(75, 200), "cellTextBox2_" + i.ToString());
                        textChkbox5.Options = TextField.MULTILINE;
                        textChkbox5.FontSize = 8;
                        textChkbox5.Rotation = 90;
                        PdfPCell cell8 = new PdfPCell(new Phrase("", fontReg2));
                        FieldPositioningEvents tableEvent5 = new FieldPositioningEvents(writer, textChkbox5.GetTextField());
                        cell8.CellEvent = tableEvent5;
                        cell8.BackgroundColor = basColWhite;
                        table.AddCell(cell8);
                        i++;
                    }
                }
            }
            doc.Add(table);
            doc.NewPage();
            //ENDING OF THE Management PLAN FOR MEDIUM

            //START OF THE Management PLAN FOR LOW

            table = new PdfPTable(6);
            table.WidthPercentage = 97; //percentage
            table.HorizontalAlignment = Element.ALIGN_CENTER;
            table.SpacingAfter = 10f;
            table.SetWidths(widths);
            // Same structure again, with a green banner for the Low level.
            cell2 = new PdfPCell(new Phrase("Risk Level = Low", fontRegBold));
            cell2.BackgroundColor = basColGreen;
            cell2.Colspan = 7; //span full page
            cell2.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(cell2);
            headerTitleCell12 = new PdfPCell(new Phrase("Finding #", fontRegBold));
            headerTitleCell12.BackgroundColor = basColBlue;
            headerTitleCell12.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(headerTitleCell12);
            headerTitleCell13 = new PdfPCell(new Phrase("HIPAA Rule & Vulnerability", fontRegBold));
            headerTitleCell13.BackgroundColor = basColBlue;
            headerTitleCell13.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(headerTitleCell13);
            headerTitleCell14 = new PdfPCell(new Phrase("Risk Score", fontRegBold));
            headerTitleCell14.BackgroundColor = basColBlue;
            headerTitleCell14.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(headerTitleCell14);
            headerTitleCell15 = new PdfPCell(new Phrase("Recommended Safeguard(s)", fontRegBold));
            headerTitleCell15.BackgroundColor = basColBlue;
            headerTitleCell15.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(headerTitleCell15);
            headerTitleCell16 = new PdfPCell(new Phrase("Status", fontRegBold));
            headerTitleCell16.BackgroundColor = basColBlue;
            headerTitleCell16.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(headerTitleCell16);
            headerTitleCell17 = new PdfPCell(new Phrase("Completed\r\nBy", fontRegBold));
            headerTitleCell17.BackgroundColor = basColBlue;
            headerTitleCell17.HorizontalAlignment = Element.ALIGN_CENTER;
            table.AddCell(headerTitleCell17);
            // Holds the Low ids collected during classification, in XML order.
            string[] assessIDArray4 = assessedArrayLow.Split('|');
            foreach (string assessID in assessIDArray4)
            {
                XmlNodeList itemList2 = xmlDoc.SelectNodes("/PelreRenAgent/Device_Hardening/assessment");

                foreach (XmlNode item in itemList2)
                {
                    if (item["assess_id"].InnerText == assessID)
                    {
                        PdfPCell cell3 = new PdfPCell(new Phrase("Finding " + i.ToString() + ":\r\n" + item["assess_finding"].InnerText, fontReg2));
                        cell3.BackgroundColor = basColWhite;
                        cell3.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(cell3);
                        PdfPCell cell4 = new PdfPCell(new Phrase(item["assess_std"].InnerText.Replace("|", ""), fontReg2));
                        cell4.BackgroundColor = basColWhite;
                        cell4.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(cell4);

                        mangImgPath = item["score"].InnerText + ".png";
                        Image img = Image.GetInstance(logDirectory + "\\" + "Settings\\" + "MSP_Img\\pdf_img\\" + mangImgPath);
                        img.ScaleAbsolute(85f, 50f);
                        img.Alignment = Element.ALIGN_CENTER;
                        PdfPCell cell5 = new PdfPCell(img);
                        cell5.Border = Rectangle.TOP_BORDER;
                        cell5.HorizontalAlignment = PdfPCell.ALIGN_CENTER;
                        cell5.PaddingTop = 1;
                        cell5.PaddingBottom = 1;
                        cell5.PaddingLeft = 1;
                        cell5.PaddingRight = 1;
                        table.AddCell(cell5);
                        PdfPCell cell6 = new PdfPCell(new Phrase(item["safeguards"].InnerText.Replace("|", ""), fontReg2));
                        cell6.BackgroundColor = basColWhite;
                        cell6.HorizontalAlignment = Element.ALIGN_LEFT;
                        table.AddCell(cell6);
                        TextField textChkbox4 = new TextField(writer, new Rectangle(200, 100), "cellTextBox1_" + i.ToString());
                        textChkbox4.Options = TextField.MULTILINE;
                        textChkbox4.FontSize = 8;
                        textChkbox4.Rotation = 90;
                        PdfPCell cell7 = new PdfPCell(new Phrase(" ", fontReg2));
                        FieldPositioningEvents tableEvent4 = new FieldPositioningEvents(writer, textChkbox4.GetTextField());
                        cell7.CellEvent = tableEvent4;
                        cell7.BackgroundColor = basColWhite;
                        table.AddCell(cell7);

                        TextField textChkbox5 = new TextField(writer, new Rectangle(75, 200), "cellTextBox2_" + i.ToString());
                        textChkbox5.Options = TextField.MULTILINE;
                        textChkbox5.FontSize = 8;
                        textChkbox5.Rotation = 90;
                        PdfPCell cell8 = new PdfPCell(new Phrase("", fontReg2));
                        FieldPositioningEvents tableEvent5 = new FieldPositioningEvents(writer, textChkbox5.GetTextField());
                        cell8.CellEvent = tableEvent5;
                        cell8.BackgroundColor = basColWhite;
                        table.AddCell(cell8);
                        i++;
                    }
                }
            }
            // No page break follows the Low table, so the closing note shares its page when there
            // is room.
            doc.Add(table);
            //ENDING OF THE Management PLAN FOR LOW

            Paragraph histPara14 = new Paragraph("\r\n\r\nalveRel’s Automated HIPAA IT Security Compliance Module is a secure scanning tool that downloads to your computer system, scans your local, remote computers and network comparing them to the HIPAA Security Rule standards, and provides compliance reports that are published securely to your assigned portal.\u00A0 The Automated HIPAA IT Security Compliance Module has been tested against industry standard security vulnerabilities and has been designed with security embedded within the product’s architecture.\u00A0 The Automated HIPAA IT Security Compliance Module DOES NOT collect, transmit, manipulate, or otherwise alter Protected Health Information in any form or fashion.", fontTiny2);
            // Leading is 0 fixed plus 1.5 times the font size, which gives 12-point lines for this
            // 8-point text.
            histPara14.SetLeading(0f, 1.5f);
            PdfPTable histTable8 = new PdfPTable(1);
            PdfPCell histCell8 = new PdfPCell(histPara14);
            histCell8.BorderWidth = 0;
            histTable8.WidthPercentage = 90;
            histTable8.HorizontalAlignment = Element.ALIGN_CENTER;
            histTable8.SpacingAfter = 20f;
            histTable8.SpacingBefore = 20f;
            histTable8.AddCell(histCell8);
            doc.Add(histTable8);

            //finsh management plan document
            doc.Close();
            // The PDF is complete on disk only after doc.Close; the steps below reopen it by path.
            output.Close();
            System.Threading.Thread.Sleep(1500);
            // Stamping runs before encryption, so the headers and footers end up inside the
            // encrypted copy.
            AddPageNumbers(mangPlanPath, reportTimeStamp.ToString(reportFormatHeader));
            System.Threading.Thread.Sleep(100);
            // Returns the path of the new encrypted file. The plain file at mangPlanPath is
            // deleted afterwards, and the registry keeps only the encrypted path.
            string encryptedFilePath = EncryptSupportingDocument(mangPlanPath);
            System.Threading.Thread.Sleep(100);
            //remove old file
            File.Delete(mangPlanPath);
            //update the registry key with the encrypted report path
            getSetRegValues.setRegistryKeys("LAST_MGMT", encryptedFilePath);
        }


        /// <summary>
        /// Reads the plain PDF and writes an AES-256 copy next to it whose name adds "(Encrypted)"
        /// and reuses the report timestamp. The password is the MSP_PDF registry value after
        /// EncryptDecrypt.Decrypt. That one value serves as both user and owner password, and
        /// printing is the only permission granted.
        /// </summary>
        protected string EncryptSupportingDocument(string pdfFile)
        {
            string userPassword = "";
            string ownerPassword = "";
            EncryptDecrypt encDec = new EncryptDecrypt();
            userPassword = encDec.Decrypt(getSetRegValues.readRegistryKeyValues("MSP_PDF"));
            ownerPassword = userPassword;
            string encryptedPDF = logDirectory + "\\" + "Reports\\" + "HIPAA IT Security Risk Management Plan (Encrypted) " + reportTimeStamp.ToString(reportFormat) + ".pdf";
            // The input allows other readers, while the output is opened with FileShare.None. Both
            // streams are closed before the path is returned, so the caller can delete the source
            // file.
            using (Stream input = new FileStream(pdfFile, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                using (Stream output = new FileStream(encryptedPDF,
                  FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    PdfEncryptor.Encrypt(new PdfReader(input), output, PdfWriter.ENCRYPTION_AES_256, userPassword, ownerPassword, PdfWriter.ALLOW_PRINTING);
                }
            }
            return encryptedPDF;
        }

        /// <summary>
        /// Rewrites the file in place. All bytes are read first so the reader works from memory,
        /// the stamper writes into a MemoryStream, and the result replaces the file only after both
        /// are done. The text goes on the under-content layer, so existing page content draws on
        /// top of it.
        /// </summary>
        protected void AddPageNumbers(string pdfFile, string headerDate)
        {
            byte[] bytes = File.ReadAllBytes(pdfFile);
            Font grayFont = FontFactory.GetFont("Calibri", 9, Font.NORMAL, BaseColor.Gray);
            using (MemoryStream stream = new MemoryStream())
            {
                PdfReader reader = new PdfReader(bytes);
                using (PdfStamper stamper = new PdfStamper(reader, stream))
                {
                    // Pages are counted from 1, so footers run from "Page 1 of N" to "Page N of
                    // N".
                    int pages = reader.NumberOfPages;
                    for (int i = 1; i <= pages; i++)
                    {
                        // The coordinates fit the 842 by 595 landscape page. y=570 lies above the
                        // 553-point line where the 42-point top margin begins, and y=20 sits
                        // inside the 35-point bottom margin. x=50 anchors left-aligned text and
                        // x=800 anchors right-aligned text.
                        ColumnText.ShowTextAligned(stamper.GetUnderContent(i), Element.ALIGN_LEFT, new Phrase(getSetRegValues.readRegistryKeyValues("MSP_OFFICE_NAME") + "  -  HIPAA IT Security Risk Management Plan", grayFont), 50f, 570f, 0);
                        ColumnText.ShowTextAligned(stamper.GetUnderContent(i), Element.ALIGN_RIGHT, new Phrase("Report Date: " + headerDate, grayFont), 800f, 570f, 0);
                        ColumnText.ShowTextAligned(stamper.GetUnderContent(i), Element.ALIGN_LEFT, new Phrase(getSetRegValues.readRegistryKeyValues("MSP_OFFICE_NAME") + "  -  PROPRIETARY & CONFIDENTIAL", grayFont), 50f, 20f, 0);
                        ColumnText.ShowTextAligned(stamper.GetUnderContent(i), Element.ALIGN_RIGHT, new Phrase("Page " + i + " of " + pages, grayFont), 800f, 20f, 0);
                    }
                }
                // Taken after the stamper is disposed so its final output is included.
                // MemoryStream.ToArray still works even if the stamper has closed the stream.
                bytes = stream.ToArray();
            }
            // Overwrites the original path with the stamped bytes, which the encryption step then
            // reads.
            File.WriteAllBytes(pdfFile, bytes);
        }
    }
}
