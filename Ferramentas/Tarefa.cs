/*
 * Periodically finds the machine's public IP and sends it to a dynamic DNS update service. The
 * constructor loads the settings and starts a timer whose first tick comes after ten seconds. Each
 * tick switches to the configured interval and calls atualizaDNS, which fetches the IP, sends the
 * update request and publishes the reply or the error through Funcoes.
 */
using System;
using System.Net.Http;
using System.IO;
using System.Text.Json;

namespace Ferramentas
{
    public class Tarefa
    {
        /// <summary>
        /// Static, so every instance's handler stops and restarts whichever timer was created last.
        /// </summary>
        private static System.Timers.Timer timer;
        private string DNS;
        private string senha;
        private double intervalo; 
        // Addresses of the IP-check and update services; Configuracoes.json may point them elsewhere.
        private string urlVerificacaoIP = "http://checkip.dyndns.org/";
        private string urlAtualizacaoDNS = "https://dyn.dns.he.net/nic/update";

        private string IP;

        public Tarefa()
        {
            // The timer is enabled before the settings load, so it runs even if reading the file
            // then throws.
            timer = new System.Timers.Timer(10000);
            timer.Enabled = true;
            timer.Elapsed += Timer_Elapsed;
            try
            {
                String jsonString = File.ReadAllText(Path.Combine(Environment.CurrentDirectory, @"Configuracoes.json"));
                Configuracoes configuracoes = JsonSerializer.Deserialize<Configuracoes>(jsonString);

                DNS = configuracoes.DNS;
                senha = configuracoes.senha;
                intervalo = configuracoes.intervaloVerificacaoMilisegundos;
                urlVerificacaoIP = configuracoes.urlVerificacaoIP ?? urlVerificacaoIP;
                urlAtualizacaoDNS = configuracoes.urlAtualizacaoDNS ?? urlAtualizacaoDNS;
            }
            catch (Exception ex)
            {
                // Only the message is kept; the original exception type and stack are dropped.
                throw new Exception(ex.Message);
            }
          
            
        }

        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            timer.Stop();
            // Replaces the ten-second first delay with the configured interval, e.g. 60000 for one
            // check per minute.
            timer.Interval = intervalo;
            // Not awaited, so the timer restarts before the update finishes; a failure reaches the
            // listeners as the status, in place of the service's answer.
            atualizaDNS().ContinueWith(t => Funcoes.atualizadorDNS(new StatusDNS { Status = "Erro au atualizar! Motivo: " + t.Exception.InnerException.Message, IP = IP, DNS = DNS }), System.Threading.Tasks.TaskContinuationOptions.OnlyOnFaulted);
            timer.Start();

        }

        public async System.Threading.Tasks.Task<string> atualizaDNS()
        {
            IP = Funcoes.GetIPAddress(urlVerificacaoIP);

            // Each query value is escaped, and null settings become empty strings so the URL still
            // builds.
            string url = urlAtualizacaoDNS + "?hostname=" + Uri.EscapeDataString(DNS ?? "") + "&password=" + Uri.EscapeDataString(senha ?? "") + "&myip=" + Uri.EscapeDataString(IP ?? "");
            using HttpClient httpclient = new HttpClient();
            string content = await httpclient.GetStringAsync(url);
            Console.WriteLine(content);
            StatusDNS status = new StatusDNS();
            status.Status = content;
            status.IP = IP;
            status.DNS = DNS;
            // Listeners get the service's raw reply as the status text.
            Funcoes.atualizadorDNS(status);
            return content;
        }
    
    }
}
