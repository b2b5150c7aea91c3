/*
 * Form that reads the Release value under the .NET Framework 4 Full registry key when its button
 * is clicked and shows which 4.5-or-later version it reaches, in green, or a red message when it
 * is too low or cannot be read. A link opens the download page in the default handler.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Setup
{
    public partial class CheckNet : Form
    {
        public CheckNet()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // The label shows the full key path to the user, while the read itself goes through
            // LocalMachine and opens the key read-only.
            lbl_path.Text = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full";
            Microsoft.Win32.RegistryKey local = Microsoft.Win32.Registry.LocalMachine;
            Microsoft.Win32.RegistryKey ndpKey = local.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\", false);

            try
            {
                // A missing v4\full key or Release value yields null, and the resulting exception,
                // like one from a non-numeric value, lands in the catch and shows 检测失败; registry
                // names ignore case, so v4\full finds Full.
                int release = Int32.Parse(ndpKey.OpenSubKey(@"v4\full").GetValue("Release").ToString());
                // Thresholds run from highest to lowest so the first match is the highest version
                // reached; e.g. a Release of 379000 is below 379893 but at least 378675, so the
                // 4.5.1 text is shown.
                if (release >= 461308)
                {
                    lbl_result.Text = "OK,Net版本4.7.1 or later";
                    lbl_result.ForeColor = Color.Green;

                }
                else if (release >= 460798)
                {
                    lbl_result.Text = "OK,Net版本4.7";
                    lbl_result.ForeColor = Color.Green;
                }
                else if (release >= 394802)
                {
                    lbl_result.Text = "OK,Net版本4.6.2";
                    lbl_result.ForeColor = Color.Green;
                }
                else if (release >= 394254)
                {
                    lbl_result.Text = "OK,Net版本4.6.1";
                    lbl_result.ForeColor = Color.Green;
                }
                else if (release >= 393295)
                {
                    lbl_result.Text = "OK,Net版本4.6";
                    lbl_result.ForeColor = Color.Green;
                }
                else if (release >= 379893)
                {
                    lbl_result.Text = "OK,Net版本4.5.2";
                    lbl_result.ForeColor = Color.Green;
                }
                else if (release >= 378675)
                {
                    lbl_result.Text = "OK,Net版本4.5.1";
                    lbl_result.ForeColor = Color.Green;
                }
                else if (release >= 378389)
                {
                    lbl_result.Text = "OK,Net版本4.5";
                    lbl_result.ForeColor = Color.Green;
                }
                else
                {
                    // Values below 378389 fall here and are shown in red with a prompt to use the
                    // download link below.
                    lbl_result.Text = "No,Net版本4.5版本没安装，请从下面点击下载安装";
                    lbl_result.ForeColor = Color.Red;
                }

            }
            catch
            {
                lbl_result.Text = "检测失败";
                lbl_result.ForeColor = Color.Red;

            }
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string url = "https://www.microsoft.com/zh-cn/download/details.aspx?id=40779";

            System.Diagnostics.Process.Start(url);

        }

        private void CheckNet_Load(object sender, EventArgs e)
        {

        }
    }
}
