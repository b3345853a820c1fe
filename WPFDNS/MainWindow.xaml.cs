using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Threading;
using System.Drawing;

using System.IO.Compression;
using NullSoftware.ToolKit;
using Ferramentas;
using static Ferramentas.Funcoes;

namespace WPFDNS
{
    public partial class MainWindow : Window
    {
        Tarefa tarefa;
        static NotifyIcon notifyIcon;
        TrayIcon trayIcon;
        public MainWindow()
        {


            InitializeComponent();
             tarefa = new Tarefa();
            Funcoes.atualizadorDNSevent += Funcoes_atualizadorDNSevent;
            
        
            notifyIcon = new NotifyIcon();
            notifyIcon.Visible = true;
            //Aqui é o arquivo do icone da bandeja
            notifyIcon.Icon = new Icon(@"Resources\dns 24x24.ico");
        
            //Aqui é o texto que aparece quando passa o mouse em cima do icone
            notifyIcon.Text = "DNS Drarazo";
            ContextMenuStrip context = new ContextMenuStrip();
            context.Items.Add("Fechar");
            
            context.Items[0].Click += itemContext_Click;

            notifyIcon.ContextMenuStrip = context;
            notifyIcon.DoubleClick += NotifyIcon_DoubleClick;

            
        }

        #region Evento do botão da bandeja
        private void NotifyIcon_DoubleClick(object sender, EventArgs e)
        {


            telaPrincipal.Show();
            // Show alone would leave the window minimized, and StateChanged would hide it again
            // the next time it is minimized.
            telaPrincipal.WindowState = WindowState.Normal;

        }

        private void itemContext_Click(object sender, EventArgs e)
        {
            // A ToolStripItem's ToString returns its Text, so this matches the item added above;
            // renaming "Fechar" there means changing this string too.
            if (sender.ToString() == "Fechar")
            {
                // This is the only way out, because Window_Closing always cancels the close.
                Environment.Exit(0);
               
            }

        }

        #endregion

        #region Eventos da função e botão atualizar na tela principal

        /// <summary>
        /// O evento que a função quando atualiza o ip faz apareçe na tela
        /// </summary>
        /// <param name="e"></param>
        private void Funcoes_atualizadorDNSevent(StatusDNS e)
        {
            
            try
            {
                // Controls may only be touched on the window's own thread. Invoke runs the block
                // there and waits for it to finish.
                telaPrincipal.Dispatcher.Invoke(new Action(() =>

                {
                    // "G" gives the short date and long time in the current culture.
                    laTime.Content = System.DateTime.Now.ToString("G");
                    tbNumIP.Text = e.IP;
                    tbDNS.Text = e.DNS;
                    tbResult.Text = e.Status;
                  

                }));
            }
            catch (Exception e1)
            {

            }

        }

        /// <summary>
        /// O evento no botão de atualizar o ip
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void btAtualizar_Click(object sender, RoutedEventArgs e)
        {

            btAtualizar.IsEnabled = false;
        
            try
            {
                await tarefa.atualizaDNS();


            }
            catch (Exception E)
            {

                System.Windows.MessageBox.Show("Erro au atualizar! Motivo: " + E.Message);
            }
       
            btAtualizar.IsEnabled = true;
        }


        #endregion

        #region Eventos do tray icon
        /// <summary>
        /// Quando aperta no "X" da tela principal e a janela fica invisivel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling keeps the process running. Setting Minimized then raises StateChanged,
            // which hides the window to the tray.
            e.Cancel = true;
            telaPrincipal.WindowState = WindowState.Minimized;


        }

        /// <summary>
        /// Quando a janela esteja minimizado, ela fica invisivel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void telaPrincipal_StateChanged(object sender, EventArgs e)
        {
            // Hiding also removes the taskbar button, so double-clicking the tray icon is the way
            // back.
            if (telaPrincipal.WindowState == WindowState.Minimized) telaPrincipal.Hide();
        }
        #endregion
    }
}
