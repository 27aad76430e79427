namespace JallaLin
{
    using System;
    using System.Web;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;
    using Telerik.WinControls;
    using Telerik.WinControls.UI;
    using Telerik.WinControls.UI.Docking;
    using CryptographySystem;
    using JallaLin.Resources;
    
    /// <summary>
    /// News
    /// </summary>
    public class WebUpdate : RadForm
    {
        /// <summary>
        /// Instancia ha acceder
        /// </summary>
        private static readonly WebUpdate instance = new WebUpdate();

        /// <summary>
        /// WebBrowwser
        /// </summary>
        private readonly WebBrowser news;

        /// <summary>
        /// Constructor
        /// </summary>
        public WebUpdate()
        {
            this.ShowIcon = false;
            this.Text = "News";
            this.ShowInTaskbar = false;
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.news = new WebBrowser()
            {
                Dock = DockStyle.Fill,
                AllowNavigation = true,
                Margin = new Padding(2)
            };
            this.news.Url = new Uri("https://www.zenvofen.example/News/SoftwareUpdate/Priberix3DDesigner20/News.aspx?username=" + HttpUtility.UrlEncode((new RijndaelCrypt()).Encrypt("YOUR_NEWS_USERNAME")) + "&password=" + HttpUtility.UrlEncode((new RijndaelCrypt()).Encrypt("YOUR_NEWS_PASSWORD")) + "&revision=" + HttpUtility.UrlEncode((new RijndaelCrypt()).Encrypt(Application.ProductVersion.Split('.')[3])));
            this.news.Width = 650;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Size = new Size(710, 800);
            news.Navigated += new WebBrowserNavigatedEventHandler(news_Navigated);
            this.Controls.Add(this.news);
            this.ThemeName = "Dialog";
            this.MinimumSize = new System.Drawing.Size(340, 300);
            this.Shown += new EventHandler(WebUpdate_Shown);
            this.FormClosed += new FormClosedEventHandler(WebUpdate_FormClosed);
            this.DoubleBuffered = false;
        }

        void WebUpdate_FormClosed(object sender, FormClosedEventArgs e)
        {
           
            this.Dispose();
        }

        /// <summary>
        /// Al apareacer la form cargar la pagina
        /// </summary>
        /// <param name="sender">Objeto que manda el evento</param>
        /// <param name="e">Argumentos del evento</param>
        void WebUpdate_Shown(object sender, EventArgs e)
        {
            this.ThemeName = "Dialog";
            this.news.Navigate("https://www.zenvofen.example/News/SoftwareUpdate/Priberix3DDesigner20/News.aspx?username=" + HttpUtility.UrlEncode((new RijndaelCrypt()).Encrypt("YOUR_NEWS_USERNAME")) + "&password=" + HttpUtility.UrlEncode((new RijndaelCrypt()).Encrypt("YOUR_NEWS_PASSWORD")) + "&revision=" + HttpUtility.UrlEncode((new RijndaelCrypt()).Encrypt(Application.ProductVersion.Split('.')[3])));
        }

        /// <summary>
        /// Evento ha que se utilizara al actualizar la web
        /// </summary>   
        void news_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            // Abrimos la direccion en el navegador si no coincide con la del control
            if (e.Url != this.news.Url)
            {
                // Paramos la accion de la web-browser
                this.news.Stop();
                string hipervinculo = e.Url.AbsoluteUri;
                try
                {
                    // Abrimos una ventana del navegador determinado por el usuario
                    Process.Start(hipervinculo);
                }
                catch (Exception ex)
                {
                    // Gestionamos las posibles excepciones
                    RadMessageBox.SetThemeName("Dialog");
                    DialogResult result = RadMessageBox.Show(ex.Message, "Error Connection", MessageBoxButtons.OK, RadMessageIcon.Error);
                    if (result == DialogResult.OK)
                    {
                        RibbonBar.Instance.web.Close();
                        RibbonBar.Instance.web.Dispose();
                    }
                }
            }
            else
            {
                    // Resumimos y mostramos la pagina
                    this.news.ResumeLayout();
            }
        }
    }
}
