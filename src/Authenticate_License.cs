using System;
using System.Linq;
using System.Windows.Forms;
using System.Net;
using System.IO;


 namespace MelneVia
{
    /// <summary>
    /// Checks the license key stored under MPS_AUTH against the licensing web site and caches the
    /// office details it returns in the registry.
    /// </summary>
    class Authenticate_License
    {
        WriteToDebug writeDebug = new WriteToDebug();
        public String logDirectory = "";
        private bool removeImageFile = false;
        WorkWithRegistry getRegValue = new WorkWithRegistry();
        private string downloadImageFile = "";
        private string DemoOrProd = "";
        private bool validMSPLicense;
        private bool validImageFile;
        private string validLicense = "false";
        /// <summary>
        /// Returns "false" when the key is not found or the request fails, and "demo" on success in
        /// the demo branch. Otherwise it returns the office id read from the response. Only a
        /// caller passing "main" pushes office details and the password.
        /// </summary>
        public string isValidLicense(string fromFirstCheck)
        {
            string Registered_MedicalOffice = getRegValue.readRegistryKeyValues("MPS_AUTH");
            Console.WriteLine("https://test.licensing.example/user/mo_info.php?license_key=");
            DemoOrProd = "demo";
            if (DemoOrProd == "demo") // Use the demo page
            { 
                try
                {
                    System.Net.ServicePointManager.Expect100Continue = true;
                    System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    string from_server = "https://test.licensing.example/user/mo_info.php?license_key=" + getRegValue.readRegistryKeyValues("MPS_AUTH");
                    Console.WriteLine("HERE:   " + from_server.Substring(0, from_server.IndexOf("=") + 1));
                    string resultData_fromServer = new WebClient().DownloadString(from_server);
                    // get the web page data - if it has information
                    if (resultData_fromServer.ToString().IndexOf("medical_office_id") > 0)
                    {
                        validLicense = resultData_fromServer.ToString();
                        // The field name is 17 characters and is followed by three separator
                        // characters. For example, "medical_office_id":"42",... lands on 4. Taking
                        // 50 characters throws if fewer remain, and the catch below handles that.
                        validLicense = validLicense.Substring(validLicense.IndexOf("medical_office_id") + 20, 50);
                        // Cut at the closing quote, so the example above yields 42.
                        validLicense = validLicense.Substring(0, validLicense.IndexOf("\""));
                        // This must be stored before the password request below, which reads
                        // AUTH_LINK back.
                        getRegValue.setRegistryKeys("AUTH_LINK", validLicense);
                        if (fromFirstCheck == "main") // this should only check once!
                        {
                          
                                // For paid service update the remote website with the Installer Name
                                update_customer_information(resultData_fromServer);
                            
                            // This needs to be done everytime - once the installer has been completed there is a chance that the wrong password
                            // might be associated with the customer. So every time case the Msp Key needs to be checked and set.
                            System.Net.ServicePointManager.Expect100Continue = true;
                            System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                            string from_serverX = "https://test.licensing.example/services/add_sec_password.php?medical_id=" + getRegValue.readRegistryKeyValues("AUTH_LINK") + "&password=" + getRegValue.readRegistryKeyValues("MSP_PDF");
                            String resultDataX = new WebClient().DownloadString(from_serverX);
                        }
                        validMSPLicense = true;
                        // The office id is already saved in AUTH_LINK, so the caller only sees
                        // "demo".
                        validLicense = "demo";
                    }
                }
                catch
                {
                    // Any failure lands here, including a short response that makes Substring
                    // throw. The result then keeps the field's prior value, which starts as
                    // "false".
                    MessageBox.Show("Error retrieving license information from Web Site, please close and try again.","Error on connection",MessageBoxButtons.OK,MessageBoxIcon.Information);
                }
            }
            else // Use the real web page - paid service
            {
                // check to see if the Msp Key is valid 
                bool validMsp = validLicenseFromMsp(Registered_MedicalOffice);
                // validLicenseFromMsp runs before this try, so its download errors reach the
                // caller.
                try
                {
                    System.Net.ServicePointManager.Expect100Continue = true;
                    System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                    string from_server = "https://www.licensing.example/services/mo_info.php?license_key=" + getRegValue.readRegistryKeyValues("MPS_AUTH");
                    string resultData_fromServer = new WebClient().DownloadString(from_server);
                    // get the web page data - if it has information
 

                    if (resultData_fromServer.ToString().IndexOf("medical_office_id") > 0)
                        {
                        validLicense = resultData_fromServer.ToString();
                        validLicense = validLicense.Substring(validLicense.IndexOf("medical_office_id") + 20, 50);
                        validLicense = validLicense.Substring(0, validLicense.IndexOf("\""));
                    // Msp Key is good
                        if (validMsp)
                    {
                    // Store the authorization number in the registry.
                    getRegValue.setRegistryKeys("AUTH_LINK", validLicense);

                    if (fromFirstCheck == "main") // this should only check once!
                    {
                        // For paid service update the remote website with the Installer Name
                        update_customer_information(resultData_fromServer);

                        // This needs to be done everytime - once the installer has been completed there is a chance that the wrong password
                        // might be associated with the customer. So every time case the Msp Key needs to be checked and set.
                        System.Net.ServicePointManager.Expect100Continue = true;
                        System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                        string from_serverX = "https://www.licensing.example/services/add_sec_password.php?medical_id=" + getRegValue.readRegistryKeyValues("AUTH_LINK") + "&password=" + getRegValue.readRegistryKeyValues("MSP_PDF");
                        String resultDataX = new WebClient().DownloadString(from_serverX);
                    }
                }
                else
                {
                    // if it does not - "The Msp Key has picked up false - The Msp Key was not validated
                    validLicense = "false";
                }
            }
            else
             {
                    // if it does not - "The MPS key has picked up false - invalid (set validLicense to 'false')
                    validLicense = "false";
                 }
          }
          catch
            {
                MessageBox.Show("Error retrieving license information from Web Site, please close and try again.", "Error on connection", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
          }

            return validLicense;
        }

        /// <summary>
        /// True only when the key is at least 19 characters and appears followed by "|" at offset
        /// 10 or later in the key list. For example, a 19-character key found at index 12 passes,
        /// and the same key at index 5 does not.
        /// </summary>
        public bool validLicenseFromMsp(string mspKeyFromWeb)
        {
                bool sendThisValue = false;
                string from_server = "http://keys.licensing.example/reports/keys/lice.txt";
                string resultData_fromServer = new WebClient().DownloadString(from_server);
                // get the web page data - if it has information
                if ((resultData_fromServer.ToString().IndexOf(mspKeyFromWeb + "|") >= 10) && (mspKeyFromWeb.Length >= 19))
                {
                    sendThisValue = true;
                }
                return sendThisValue;
        }
        public void update_customer_information(string returnedInfoFromWeb)
        {
            // Each office field is filled only while its stored value is empty or one character,
            // so values already set are never overwritten.
            if (getRegValue.readRegistryKeyValues("MSP_OFFICE_CITY").Length <= 1)
            {
                getRegValue.setRegistryKeys("MSP_OFFICE_CITY", returnRequestedValue(returnedInfoFromWeb, "city"));
            }
            if (getRegValue.readRegistryKeyValues("MSP_OFFICE_NAME").Length <= 1)
            {
                getRegValue.setRegistryKeys("MSP_OFFICE_NAME", returnRequestedValue(returnedInfoFromWeb, "title"));
            }
             if (getRegValue.readRegistryKeyValues("MSP_OFFICE_STATE").Length <= 1)
            {
                getRegValue.setRegistryKeys("MSP_OFFICE_STATE", returnRequestedValue(returnedInfoFromWeb, "state"));
            }
            if (getRegValue.readRegistryKeyValues("MSP_OFFICE_PHONE").Length <= 1)
            {
                getRegValue.setRegistryKeys("MSP_OFFICE_PHONE", returnRequestedValue(returnedInfoFromWeb, "primary_phone"));
            }
              if (getRegValue.readRegistryKeyValues("MSP_OFFICE_ZIP").Length <= 1)
            {
                getRegValue.setRegistryKeys("MSP_OFFICE_ZIP", returnRequestedValue(returnedInfoFromWeb, "zipcode"));
            }
              if (getRegValue.readRegistryKeyValues("MSP_OFFICE_ADDRESS").Length <= 1)
            {
                getRegValue.setRegistryKeys("MSP_OFFICE_ADDRESS", returnRequestedValue(returnedInfoFromWeb, "address1"));
            }

              // The logo is fetched only while the setting still names the default image.
              if (getRegValue.readRegistryKeyValues("MSP_LOGO_IMG") == "PelreRen_logo.png")
              {
                  if (returnRequestedValue(returnedInfoFromWeb, "logo").Length > 2)
                  {
                      try
                      {

                          validImageFile = true;
                          Uri LogoLocation = new Uri(returnRequestedValue(returnedInfoFromWeb, "logo"));
                          // Create a WebClient object for downloading.
                          WebClient Client = new WebClient();
                          // Construct a path from the downloads folder and the file name of the Uri.
                          string resultFileName = System.IO.Path.GetFileName(LogoLocation.LocalPath);

                          // If the target folder is missing or the download fails, the catch marks
                          // the logo as excluded.
                          Client.DownloadFile(LogoLocation, getRegValue.readRegistryKeyValues("MSP_LOG") + "\\Settings\\MSP_Img\\logo\\" + resultFileName);
                          getRegValue.setRegistryKeys("MSP_LOGO_IMG", resultFileName);
                          downloadImageFile = resultFileName;
                      }
                      catch
                      {
                          validImageFile = false;
                          Console.WriteLine("Could not download logo");
                          getRegValue.setRegistryKeys("MSP_LOGO_IMG", "Do Not Include Logo");

                      }
                  }
              }

              // Loading the file confirms it is a readable image. Dispose releases the file
              // handle.
              if (validImageFile == true)
              {
                  try
                  {
                      System.Drawing.Image returnImage = System.Drawing.Image.FromFile(getRegValue.readRegistryKeyValues("MSP_LOG") + "\\Settings\\MSP_Img\\logo\\" + downloadImageFile);
                      returnImage.Dispose();
                  }
                  catch
                  {
                      getRegValue.setRegistryKeys("MSP_LOGO_IMG", "Do Not Include Logo");
                      Console.WriteLine("Invalid Image Format - deleting");
                      removeImageFile = true;
                  }
              }

        }

        /// <summary>
        /// Here key is the whole response text and value is the field name. The result is the text
        /// between the separator after the name and the next quote.
        /// </summary>
        public string returnRequestedValue(string key, string value)
        {
            string returnFromMethod = key;
            int findstart; int findlen;
            int getvalueIndex = returnFromMethod.IndexOf(value);
            // This skips the name plus the three separator characters. For example,
            // "city":"Springfield" with value "city" starts at S.
            findstart = getvalueIndex + (value.Length + 3);
            findlen = returnFromMethod.Length - findstart;
            string getcontent = returnFromMethod.Substring(findstart, findlen);
            getcontent = getcontent.Substring(0, getcontent.IndexOf("\""));
            return getcontent;
        }


    }
}
