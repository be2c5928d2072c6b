/*
 * Builds a PDF asset inventory report with iTextSharp and saves it under the Reports folder of a
 * root path read from the registry. The cover page shows a logo, a title, a contact block and a
 * confidentiality note; two pages of fixed text follow; the last part is a three-column table with
 * one row per line of a node settings file, whose fields are decrypted before they are shown. The
 * shared Document field is opened, filled and closed inside create_asset_report, and
 * writeToDocument adds to it while it is open. After closing, the saved file is read back to stamp
 * headers, footers and page numbers on every page. When licensed, an AES-256 encrypted copy with a
 * timestamped name is written and the plain file is deleted.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;
using System;
using System.IO;
using System.Windows.Forms;

namespace MelneVia
{
    /// <summary>
    /// Each report run uses the Document, time stamp and output path held in this instance's
    /// fields.
    /// </summary>
    class Report_Assets
    {
        #region  --  Global File IO Variables  --
        private RegistryReadWrite regReadWrite = new RegistryReadWrite();
        private WriteToDebug writeDebug = new WriteToDebug();
        /// <summary>
        /// Reads registry values by key name; the report takes all of its paths, contact details,
        /// logo names and the PDF password from here.
        /// </summary>
        private WorkWithRegistry getSetRegValues = new WorkWithRegistry();
        private aGLOBALS g = new aGLOBALS();
        /// <summary>
        /// Set to true by create_asset_report when licensed, and set again by AddPageNumbers from
        /// its own license check.
        /// </summary>
        private bool liceseValid = false;
        /// <summary>
        /// Captured once when the object is created, so the page header date and the encrypted
        /// file's name come from the same instant.
        /// </summary>
        private DateTime reportTimeStamp = DateTime.Now;
        /// <summary>
        /// Uses underscores and a hyphen instead of slashes and colons, which Windows does not
        /// allow in file names; this format is only used in the encrypted file's name.
        /// </summary>
        private string reportFormat = "MM_dd_yyyy-HH_mm";
        /// <summary>
        /// Slash-separated date for the "Report Date" text on each page header.
        /// </summary>
        private string reportFormatHeader = "MM/dd/yyyy";
        /// <summary>
        /// US Letter page with 55-point margins on every side; create_asset_report and
        /// writeToDocument both add content to this one instance.
        /// </summary>
        private Document doc = new Document(PageSize.Letter, 55f, 55f, 55f, 55f);
        private EncryptDecrypt encyptDecrypt = new EncryptDecrypt();
        /// <summary>
        /// Set by create_asset_report and then passed on to AddPageNumbers and
        /// EncryptSupportingDocument.
        /// </summary>
        private string pdfFile = "";
        #endregion

        /// <summary>
        /// Writes the report in page order (cover, description pages, table) and then
        /// post-processes the file. IsLicensed decides whether contact details and the signer come
        /// from the registry or from fixed demo values, which file name is used, and whether an
        /// encrypted copy replaces the plain file.
        /// </summary>
        public void create_asset_report(bool IsLicensed)
        {
            Console.WriteLine("Is ASSET Report Licensed: " + IsLicensed);
            writeDebug.writeToDebug("Starting to create the ASSET REPORT...");

            // Get the client information from the registry...
            string companyName = "";
            string street1Office = "";
            string cityOffice = "";
            string stateOffice = "";
            string zipOffice = "";
            string phoneOffice = "";

            // Only the licensed path reads the office details from the registry, and only this
            // path sets liceseValid to true.
            if (IsLicensed)
            {
                companyName = getSetRegValues.readRegistryKeyValues("MSP_OFFICE_NAME");
                street1Office = getSetRegValues.readRegistryKeyValues("MSP_OFFICE_ADDRESS");
                cityOffice = getSetRegValues.readRegistryKeyValues("MSP_OFFICE_CITY");
                stateOffice = getSetRegValues.readRegistryKeyValues("MSP_OFFICE_STATE");
                zipOffice = getSetRegValues.readRegistryKeyValues("MSP_OFFICE_ZIP");
                phoneOffice = getSetRegValues.readRegistryKeyValues("MSP_OFFICE_PHONE");
                liceseValid = true;
            }
            else
            {
                // Demo company and contact ifo
                companyName = "Demo-Company, Inc";
                street1Office = "1234 Demo Street";
                cityOffice = "Los Angeles";
                stateOffice = "CA";
                zipOffice = "92692";
                phoneOffice = "714-555-5555";
            }

            // Root folder for every path in this report: Reports for output, Settings for images
            // and the node list.
            string INST_LOG = getSetRegValues.readRegistryKeyValues("MSP_LOG");
            System.Drawing.Bitmap Compliance_Head = Properties.Resources.Compliance_Head;

            // The demo report gets a different file name, so a demo run does not overwrite a
            // licensed report's plain file.
            if (IsLicensed)
            {
                pdfFile = INST_LOG + @"\Reports\HIPAA IT Security Asset Inventory Report.pdf";
            }
            else
            {
                pdfFile = INST_LOG + @"\Reports\DEMO - HIPAA IT Security Asset Inventory Report.pdf";
            }

            // FileMode.Create replaces any existing report of the same name. The stream is closed
            // by hand after doc.Close, not by a using block.
            FileStream output = new FileStream(pdfFile, FileMode.Create);
            // The writer must be bound to the document before doc.Open, or nothing added later
            // would reach the file.
            PdfWriter writer = PdfWriter.GetInstance(doc, output);
            doc.Open();

            BaseColor BLUE_COLOR = new BaseColor(41, 81, 131);
            string FONT_STYLE = "Arial";
            // Shared fonts for the report: 28 pt bold for titles, 20 pt blue for section heads, 10
            // pt black and red for body and table text, and 9 and 8 pt for small notes.
            iTextSharp.text.Font headerReport_Date = iTextSharp.text.FontFactory.GetFont(FONT_STYLE, 28, iTextSharp.text.Font.BOLD, iTextSharp.text.BaseColor.Black);
            iTextSharp.text.Font headerH1 = iTextSharp.text.FontFactory.GetFont(FONT_STYLE, 20, iTextSharp.text.Font.BOLD, BLUE_COLOR);
            iTextSharp.text.Font copyText = iTextSharp.text.FontFactory.GetFont(FONT_STYLE, 10, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.Black);
            iTextSharp.text.Font copyTextR = iTextSharp.text.FontFactory.GetFont(FONT_STYLE, 10, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.Red);
            iTextSharp.text.Font copyText2 = iTextSharp.text.FontFactory.GetFont(FONT_STYLE, 9, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.Black);
            iTextSharp.text.Font copyText2C = iTextSharp.text.FontFactory.GetFont(FONT_STYLE, 8, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.Black);


            // Blank lines in the large title font push the cover logo down the page.
            Paragraph title_text = new Paragraph("\r\n\r\n", headerReport_Date);
            title_text.Alignment = Element.ALIGN_CENTER;
            doc.Add(title_text);

            /* ============================ Starts: Images ============================ */
            string coverLogo = INST_LOG + @"\Settings\MSP_Img\cover\" + getSetRegValues.readRegistryKeyValues("MSP_IMG_REPORT");
            // The image file named by MSP_IMG_REPORT must exist in the cover folder; GetInstance
            // is called with no existence check.
            iTextSharp.text.Image coverImageLogo = iTextSharp.text.Image.GetInstance(@coverLogo);
            coverImageLogo.Alignment = iTextSharp.text.Image.ALIGN_CENTER;
            doc.Add(coverImageLogo);
            /* ============================ Ends: Images ============================ */

            // Header Title
            Paragraph header = new Paragraph("HIPAA IT Security Asset Inventory Report\r\n\r\n", headerReport_Date);
            header.Alignment = Element.ALIGN_CENTER;
            doc.Add(header);
            // The paragraph is already added, so clearing it does not change the page; the
            // variable is then given new paragraphs below.
            header.Clear();

            // Start / Create the Table for the Cover Page...
            if ((File.Exists(INST_LOG + @"\Settings\MSP_Img\logo\" + getSetRegValues.readRegistryKeyValues("MSP_LOGO_IMG"))) && (getSetRegValues.readRegistryKeyValues("MSP_LOGO_IMG") != "PelreRen_logo.png"))
            {
                // Draw table of Contact Info...
                PdfPTable COMPANY_TABLE = new PdfPTable(2);
                COMPANY_TABLE.WidthPercentage = 80f;
                COMPANY_TABLE.HorizontalAlignment = Element.ALIGN_CENTER;
                COMPANY_TABLE.SpacingAfter = 10;
                // Equal relative widths split the 80% table into two halves.
                float[] widths4 = new float[] { 300f, 300f };
                COMPANY_TABLE.SetWidths(widths4);

                // Get the Logo Image, then calculate the Width/Height percentages
                System.Drawing.Bitmap myLogo = new System.Drawing.Bitmap(INST_LOG + @"\Settings\MSP_Img\logo\" + getSetRegValues.readRegistryKeyValues("MSP_LOGO_IMG"));
                float imgNatWidth = myLogo.Width;
                float imgNatHeight = myLogo.Height;
                myLogo.Dispose();
                float imgReceWidth = 0;
                float imgReceHeight = 0;

                // Landscape logos are capped at 100 wide and all others at 75 high, with the
                // aspect ratio kept. A square logo takes the height branch because the test is
                // strictly greater.
                if (imgNatWidth > imgNatHeight)
                {
                    if (imgNatWidth > 100)
                    {
                        imgReceWidth = 100;
                        // The factor simplifies to 100 / width, so the height shrinks in
                        // proportion. Example: 400x200 gives width 100 and height (1 - 300/400) *
                        // 200 = 50.
                        imgReceHeight = (1f - ((imgNatWidth - 100f) / imgNatWidth)) * imgNatHeight;
                    }
                    else
                    {
                        imgReceWidth = imgNatWidth;
                        imgReceHeight = imgNatHeight;
                    }
                }
                else
                {
                    if (imgNatHeight > 75)
                    {
                        imgReceHeight = 75;
                        // Same scaling on the height cap. Example: 150x300 gives height 75 and
                        // width (1 - 225/300) * 150 = 37.5.
                        imgReceWidth = (1f - ((imgNatHeight - 75f) / imgNatHeight)) * imgNatWidth;
                    }
                    else
                    {
                        imgReceWidth = imgNatWidth;
                        imgReceHeight = imgNatHeight;
                    }
                }


                iTextSharp.text.Image companyLogo = iTextSharp.text.Image.GetInstance(INST_LOG + @"\Settings\MSP_Img\logo\" + getSetRegValues.readRegistryKeyValues("MSP_LOGO_IMG"));
                companyLogo.ScaleAbsolute(imgReceWidth, imgReceHeight);
                // The logo cell spans nine rows on the left, so the four contact cells below it
                // fill the right column from top to bottom.
                COMPANY_TABLE.AddCell(new iTextSharp.text.pdf.PdfPCell(companyLogo) { Rowspan = 9, HorizontalAlignment = Element.ALIGN_RIGHT, BorderWidth = 0f });
                COMPANY_TABLE.AddCell(new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(companyName)) { BorderWidth = 0f });
                COMPANY_TABLE.AddCell(new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(street1Office)) { BorderWidth = 0f });
                // City, state and ZIP share one cell, each separated by two spaces.
                COMPANY_TABLE.AddCell(new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(cityOffice + "  " + stateOffice + "  " + zipOffice)) { BorderWidth = 0f });
                COMPANY_TABLE.AddCell(new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(phoneOffice)) { BorderWidth = 0f });
                doc.Add(COMPANY_TABLE);
            }
            else
            {
                PdfPTable COMPANY_TABLE = new PdfPTable(1);
                COMPANY_TABLE.WidthPercentage = 80f;
                COMPANY_TABLE.HorizontalAlignment = Element.ALIGN_CENTER;
                COMPANY_TABLE.SpacingAfter = 10;
                // One relative width so the single column fills the 80% table width.
                float[] widths4 = new float[] { 600f };
                COMPANY_TABLE.SetWidths(widths4);
                COMPANY_TABLE.AddCell(new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(companyName)) { HorizontalAlignment = Element.ALIGN_CENTER, BorderWidth = 0f });
                COMPANY_TABLE.AddCell(new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(street1Office)) { HorizontalAlignment = Element.ALIGN_CENTER, BorderWidth = 0f });
                COMPANY_TABLE.AddCell(new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(cityOffice + "  " + stateOffice + "  " + zipOffice)) { HorizontalAlignment = Element.ALIGN_CENTER, BorderWidth = 0f });
                COMPANY_TABLE.AddCell(new iTextSharp.text.pdf.PdfPCell(new iTextSharp.text.Phrase(phoneOffice)) { HorizontalAlignment = Element.ALIGN_CENTER, BorderWidth = 0f });
                doc.Add(COMPANY_TABLE);
            }
            /* ENDS: Client Company Info */

            // Create Generated By...
            if (IsLicensed)
            {
                // Licensed reports name the security officer from the registry; demo reports use a
                // placeholder name.
                header = new Paragraph("\r\nGenerated By: " + getSetRegValues.readRegistryKeyValues("MSP_SECURITY_OFFICER"), copyText2);
                header.Alignment = Element.ALIGN_CENTER;
                doc.Add(header);
            }
            else
            {
                header = new Paragraph("\r\nGenerated By: John or Jane Doe", copyText2);
                header.Alignment = Element.ALIGN_CENTER;
                doc.Add(header);
            }

            // Create Confidential Msg...
            header = new Paragraph("\r\n\r\n\r\n\r\n\r\n\r\n\r\nCONFIDENTIALITY NOTE: The information contained in this report document is for the exclusive use of the client specified above " +
                                    "and may contain confidential, privileged and non-disclosable information. If the recipient of this report is not the client or addressee, " +
                                    "such recipient is strictly prohibited from reading, photocopying, distributing or otherwise using this report or its contents in any way.", copyText2C);
            header.Alignment = Element.ALIGN_CENTER;
            doc.Add(header);
            // Ends the cover page so the description text starts on a new page.
            doc.NewPage();
            /* --------------------------------------- */

            writeToDocument("\r\nAsset Inventory\r\n", headerH1, false);
            writeToDocument("\r\n" + g.companyName() + "’s Automated HIPAA IT Security Compliance Module generates an Asset inventory Report to track and maintain all forms of media that house electronic protected health information (ePHI). " +
                    "The HIPAA Compliance Officer or designated workforce member(s) can select a check box that pertains to operational business assets.\r\n\r\n", copyText, false);
            
            writeToDocument("\r\nKey features of the Asset Module", headerH1, false);
            writeToDocument("\r\nUnder the HIPAA Security Rule, covered entities must categorize and identify information systems that transmit, receive, create and maintain ePHI. " +
                    g.companyName() + "’s Automated HIPAA IT Security Compliance module allows users to fulfill this component of HIPAA compliance. "+
                    "Some of the key features include:", copyText, false);

            // Bullet lines pass indent true, so each is written after an empty spacer row.
            writeToDocument("\r\n•  Inventory thoroughness: Generates a comprehensive Asset Inventory Report with Computer hostnames and other important information.", copyText, true);
            writeToDocument("\r\n•  Easy-to- follow: Based on the user’s input / checked box, to indicate that the device has ePHI or used to access other devices that have ePHI, it helps and guides health care " +
                        "professionals through the proper process for tracking and access to ePHI.\r\n\r\n", copyText, true);

            writeToDocument("\r\nAuditors can view this asset inventory to determine whether covered entities have properly safeguarded information. " +
                        g.companyName() + "’s Automated HIPAA IT Security Compliance Asset Inventory module makes presenting this information an efficient process.",
                        copyText, false);
            
            
            // The node table starts on its own page.
            doc.NewPage();

            // Create Table...
            PdfPTable VULNNODES = new PdfPTable(3);
            VULNNODES.WidthPercentage = 100f;
            VULNNODES.HorizontalAlignment = Element.ALIGN_LEFT;
            VULNNODES.SpacingAfter = 10;

            // Relative widths; three equal values split the full page width into thirds.
            float[] widths3 = new float[] { 80f, 80f, 80f };
            BaseColor cellColorVuln = new BaseColor(170, 214, 240);

            VULNNODES.SetWidths(widths3);
            // The header row is shaded blue so it stands apart from the node rows.
            PdfPCell c1 = new PdfPCell(new Phrase("Machine/Node", copyText));
            c1.BackgroundColor = cellColorVuln;
            VULNNODES.AddCell(c1);
            PdfPCell c2 = new PdfPCell(new Phrase("Type Of Device", copyText));
            c2.BackgroundColor = cellColorVuln;
            VULNNODES.AddCell(c2);
            PdfPCell c3 = new PdfPCell(new Phrase("Response", copyText));
            c3.BackgroundColor = cellColorVuln;
            VULNNODES.AddCell(c3);

            // Show Vulnerable computers...
            string vcStr;

            // If the node file is missing, the table is still added and holds only the header row.
            if (File.Exists(INST_LOG + @"\Settings\MSP_Nodes.cfg"))
            {
                StreamReader rwData = new StreamReader(INST_LOG + @"\Settings\MSP_Nodes.cfg");
                while (!rwData.EndOfStream)
                {
                    vcStr = rwData.ReadLine();
                    // An empty separator array splits on whitespace, and RemoveEmptyEntries drops
                    // runs of spaces. Fields 1, 4 and 6 are read, so each line needs at least
                    // seven fields.
                    string[] vcArrayStr = vcStr.Split(new char[] { }, StringSplitOptions.RemoveEmptyEntries);
                    // The decrypted field 4 must equal "ephi" exactly; any other value, including
                    // other letter cases, gives a black "None" row.
                    if (encyptDecrypt.Decrypt(vcArrayStr[4]) == "ephi") // Computer has ePHI
                    {
                        VULNNODES.SetWidths(widths3);

                        // Nodes with ePHI are written in red, using the decrypted name from field
                        // 1 and the device type from field 6.
                        c1 = new PdfPCell(new Phrase(encyptDecrypt.Decrypt(vcArrayStr[1]), copyTextR));
                        VULNNODES.AddCell(c1);

                        c2 = new PdfPCell(new Phrase(encyptDecrypt.Decrypt(vcArrayStr[6]), copyTextR));
                        VULNNODES.AddCell(c2);

                        c3 = new PdfPCell(new Phrase("Has ePHI", copyTextR));
                        VULNNODES.AddCell(c3);
                    }
                    else
                    {
                        VULNNODES.SetWidths(widths3);

                        c1 = new PdfPCell(new Phrase(encyptDecrypt.Decrypt(vcArrayStr[1]), copyText));
                        VULNNODES.AddCell(c1);

                        c2 = new PdfPCell(new Phrase(encyptDecrypt.Decrypt(vcArrayStr[6]), copyText));
                        VULNNODES.AddCell(c2);

                        c3 = new PdfPCell(new Phrase("None", copyText));
                        VULNNODES.AddCell(c3);
                    }
                    // Logs each node name to the console, whichever branch ran.
                    Console.WriteLine(encyptDecrypt.Decrypt(vcArrayStr[1]) + " - YES");
                }
                rwData.Close();
            }
            else
            {
                Console.WriteLine("None");
            }

            // Finish setting up the Vulnerable Nodes Table
            doc.Add(VULNNODES);

            // Closing Paragraph at the end of Document...
            header = new Paragraph("\r\n\r\n\r\n" + g.companyName() + "’s Automated HIPAA IT Security Compliance Module is a secure scanning tool that downloads to your computer system, scans your local, remote computers and network comparing them to the HIPAA Security Rule standards, and provides compliance reports that are published securely to your assigned portal.\u00A0 " +
                                   "The Automated HIPAA IT Security Compliance Module has been tested against industry standard security vulnerabilities and has been designed with security embedded within the product’s architecture.\u00A0 The Automated HIPAA IT Security Compliance Module DOES NOT collect, transmit, manipulate, or otherwise alter Protected Health Information in any form or fashion.", copyText2);
            header.Alignment = Element.ALIGN_CENTER;
            doc.Add(header);
            // The document must be closed and the stream flushed before AddPageNumbers reads the
            // finished file back from disk.
            doc.Close();
            output.Close();

            // Pauses before the saved file is reopened for stamping.
            System.Threading.Thread.Sleep(1500);
            // Add Page Numbers to the Created PDF File...                 
            AddPageNumbers(pdfFile, reportTimeStamp.ToString(reportFormatHeader));

            // Encyprt PDF...
            if (IsLicensed)
            {
                EncryptSupportingDocument(pdfFile);
                System.Threading.Thread.Sleep(2000);
                // The plain copy is removed after the encrypted copy is written, so only the
                // encrypted report stays in Reports.
                File.Delete(pdfFile);
            }
        }

        #region  --  Write To Document Functions  --
        /// <summary>
        /// Wraps text in a one-column borderless table so that it flows like a paragraph. With
        /// indent set, an empty row is written before the text. Without it, the text sits in a
        /// table 90% of the page width, aligned left.
        /// </summary>
        private void writeToDocument(string text, iTextSharp.text.Font textType, bool indent)
        {
            if (indent)
            {
                PdfPTable outerTable = new PdfPTable(1);

                PdfPCell outerCell = new PdfPCell(new Phrase(" "));
                outerCell.Colspan = 4;
                outerCell.Border = 0;
                outerTable.AddCell(outerCell);

                PdfPCell indentedCell = new PdfPCell(new Phrase(text, textType));
                indentedCell.Colspan = 1;
                indentedCell.Border = 0;
                outerTable.AddCell(indentedCell);
                doc.Add(outerTable);
            }
            else
            {
                PdfPTable outerTable = new PdfPTable(1);
                iTextSharp.text.Paragraph outer_paragraph = new Paragraph(text, textType);

                PdfPCell outerCell = new PdfPCell(outer_paragraph);
                outerCell.BorderWidth = 0;
                outerTable.WidthPercentage = 90f;
                outerTable.HorizontalAlignment = Element.ALIGN_LEFT;
                outerTable.AddCell(outerCell);
                doc.Add(outerTable);
            }
        }
        #endregion

        #region  --  Method to Encypt Supporting PDF  --
        /// <summary>
        /// Writes an AES-256 copy of the PDF to a timestamped path and returns that path. The
        /// password comes from the MSP_PDF registry value after decryption, and the same string is
        /// used as both the user and the owner password.
        /// </summary>
        protected string EncryptSupportingDocument(string pdfFile)
        {
            Console.WriteLine("\r\n\r\nEncrypting Asset Document: " + pdfFile + "\r\n\r\n");
            EncryptDecrypt rptcrypt = new EncryptDecrypt();
            string ROOT_FILE = getSetRegValues.readRegistryKeyValues("MSP_LOG");
            string securityPdf = rptcrypt.Decrypt(getSetRegValues.readRegistryKeyValues("MSP_PDF"));

            // Runs in the same minute share a name, so a later run replaces the earlier encrypted
            // file.
            string newFile = ROOT_FILE + @"\Reports\HIPAA IT Security Asset Inventory Report (Encrypted) " + reportTimeStamp.ToString(reportFormat) + ".pdf";

            // The source is opened read-only and the target is written with no sharing; both
            // streams close when the block ends, before File.Delete runs in the caller.
            using (Stream input = new FileStream(pdfFile, FileMode.Open, FileAccess.Read, FileShare.Read))
            using (Stream output = new FileStream(newFile, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                // Only printing is granted in the permissions, so other actions need the owner
                // password.
                PdfEncryptor.Encrypt(new PdfReader(input), output, PdfWriter.ENCRYPTION_AES_256, securityPdf, securityPdf, PdfWriter.ALLOW_PRINTING);
            }
            return newFile;
        }
        #endregion

        #region  --  Method to add Page Number(s) to PDF  --
        /// <summary>
        /// Rewrites the PDF in place with a header and footer on every page. The company name comes
        /// from a fresh license check, not from the caller's IsLicensed flag, so the two can
        /// differ.
        /// </summary>
        protected void AddPageNumbers(string pdfFile, string headerDate)
        {
            string companyName = "";
            Authenticate_License lic_Key_Validation = new Authenticate_License();
            // Only the exact string "false" counts as unlicensed; any other result uses the
            // registry company name.
            if (lic_Key_Validation.isValidLicense("no") == "false")
            {
                liceseValid = false;
                companyName = "Demo-Company, Inc";
            }
            else
            {
                liceseValid = true;
                companyName = getSetRegValues.readRegistryKeyValues("MSP_OFFICE_NAME");
            }

            // The whole file is read into memory, so the reader holds no handle on the path that
            // is overwritten at the end.
            byte[] bytes = System.IO.File.ReadAllBytes(pdfFile);

            iTextSharp.text.Font FOOTER_FONT_STYLE = iTextSharp.text.FontFactory.GetFont("Arial", 9, iTextSharp.text.Font.NORMAL, iTextSharp.text.BaseColor.Gray);

            using (var ms = new MemoryStream())
            {
                var reader = new PdfReader(bytes);
                using (PdfStamper stamper = new PdfStamper(reader, ms))
                {
                    // iTextSharp numbers pages from 1, so the loop runs 1 to NumberOfPages
                    // inclusive.
                    var pages = reader.NumberOfPages;
                    for (int i = 1; i <= pages; i++)
                    {
                        // Header - Left
                        ColumnText.ShowTextAligned(stamper.GetUnderContent(i), Element.ALIGN_LEFT, new Phrase(companyName + " -  HIPAA IT Security Asset Inventory Report", FOOTER_FONT_STYLE), 20, 760, 0);
                        // Header - Right
                        ColumnText.ShowTextAligned(stamper.GetUnderContent(i), Element.ALIGN_RIGHT, new Phrase("Report Date: " + headerDate, FOOTER_FONT_STYLE), 590, 760, 0);
                        // Footer - Left
                        ColumnText.ShowTextAligned(stamper.GetUnderContent(i), Element.ALIGN_LEFT, new Phrase(companyName + " -  PROPRIETARY & CONFIDENTIAL", FOOTER_FONT_STYLE), 20, 20, 0);
                        // Footer - Right
                        ColumnText.ShowTextAligned(stamper.GetUnderContent(i), Element.ALIGN_RIGHT, new Phrase(("Page " + i + " of " + pages), FOOTER_FONT_STYLE), 575, 20, 0);
                    }
                }
                // The bytes are taken after the stamper's using block ends, because disposing the
                // stamper writes the finished PDF into the memory stream.
                bytes = ms.ToArray();
            }
            // Replaces the original file with the stamped version at the same path.
            System.IO.File.WriteAllBytes(pdfFile, bytes);
        }
        #endregion
    }
}
