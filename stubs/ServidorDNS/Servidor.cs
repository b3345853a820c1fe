// Stand-in for the two outside services that Ferramentas calls and that can't be reached here: the
// IP-check page (GET /) and the dynamic-DNS update service (GET /nic/update). Not the real services:
// it accepts one hostname and password, given on its command line, and keeps that hostname's address
// in memory only.
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace ServidorDNS
{
    public class Servidor
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string hostname;
        private readonly string senha;
        private string ipAtual;

        public Servidor(string endereco, int porta, string hostname, string senha)
        {
            listener.Prefixes.Add("http://" + endereco + ":" + porta + "/");
            this.hostname = hostname;
            this.senha = senha;
        }

        public void iniciar()
        {
            listener.Start();
            new Thread(atender) { IsBackground = true }.Start();
        }

        public void parar()
        {
            listener.Close();
        }

        private void atender()
        {
            while (true)
            {
                HttpListenerContext contexto;
                try
                {
                    contexto = listener.GetContext();
                }
                catch (Exception)
                {
                    // The listener was closed by parar.
                    return;
                }
                string resposta = responder(contexto.Request);
                if (resposta == null)
                {
                    contexto.Response.StatusCode = 404;
                    resposta = "";
                }
                byte[] corpo = Encoding.UTF8.GetBytes(resposta);
                contexto.Response.OutputStream.Write(corpo, 0, corpo.Length);
                contexto.Response.Close();
            }
        }

        private string responder(HttpListenerRequest pedido)
        {
            if (pedido.Url.AbsolutePath == "/")
            {
                // Same shape as the real page: the address sits between "Address: " and "</body>".
                return "<html><head><title>Current IP Check</title></head><body>Current IP Address: " + pedido.RemoteEndPoint.Address + "</body></html>";
            }
            if (pedido.Url.AbsolutePath != "/nic/update")
            {
                return null;
            }
            if (pedido.QueryString["hostname"] != hostname || pedido.QueryString["password"] != senha)
            {
                return "badauth";
            }
            string ip = pedido.QueryString["myip"];
            string resposta = (ip == ipAtual ? "nochg " : "good ") + ip;
            ipAtual = ip;
            return resposta;
        }

        /// <summary>
        /// Uso: ServidorDNS endereco porta hostname senha. Runs until the process is ended.
        /// </summary>
        public static void Main(string[] args)
        {
            Servidor servidor = new Servidor(args[0], int.Parse(args[1]), args[2], args[3]);
            servidor.iniciar();
            Console.WriteLine("Listening on http://" + args[0] + ":" + args[1] + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
