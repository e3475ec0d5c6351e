/*
 * Welcome panel: InitializeComponent in the designer partial builds a title, a greeting, five
 * stacked link labels and a bottom-anchored checkbox, and wires each one's click or check event to
 * the matching handler below.
 */
using System;
using System.Windows.Forms;

namespace Velnedor.Sam.Controls
{
    public partial class Intro : UserControl
    {
        public Intro()
        {
            // Must run before any use of the fields, since it creates every child control and
            // subscribes these handlers.
            InitializeComponent();
        }
        
        private void createTeam_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

        }

        private void createVlans_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

        }

        private void deleteAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

        }

        private void showReport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

        }

        private void showDisplay_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

        }

        private void dontShow_CheckedChanged(object sender, EventArgs e)
        {

        }
    }
}
