/*
 * Form that runs the IIS presence check when its button is clicked, showing the probed path and a
 * green 成功 or red 失败 result, and opens online help pages from two links.
 */
using Setup.Code;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Setup
{
    public partial class CheckIIS : Form
    {
        public CheckIIS()
        {
            InitializeComponent();
        }

        private void CheckIIS_Load(object sender, EventArgs e)
        {

        }

        private void btn_beginChk_Click(object sender, EventArgs e)
        {

            // BaseCheck.CheckIIS also fills lbl_path with the probed path, so the path label
            // updates even when the check fails.
            bool isSuccess = BaseCheck.CheckIIS(lbl_path);
            lbl_result.Text = "";
            if (isSuccess)
            {

                lbl_result.Text = "成功";
                lbl_result.ForeColor = Color.Green;

            }
            else
            {

                lbl_result.Text = "失败";
                lbl_result.ForeColor = Color.Red;
            }

        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string url = "http://help.example/p/iis-guide-win7.html";

            // Process.Start is given the URL itself, so the system's default handler for web links
            // opens the page.
            System.Diagnostics.Process.Start(url);
        }

        private void linkLabel2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string url = "http://help.example/p/iis-guide-win2008.html";
            System.Diagnostics.Process.Start(url);
        }
    }
}
