using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Ferramentas;
using ServidorDNS;
using Xunit;

// The tests share Funcoes' static event, Tarefa's static timer and the process's current directory.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ferramentas.Tests
{
    /// <summary>
    /// Each test runs Tarefa as MainWindow does: Configuracoes.json in the current directory,
    /// new Tarefa() and a listener on Funcoes.atualizadorDNSevent, against the stand-in server.
    /// </summary>
    public class TarefaTests : IDisposable
    {
        private const string senha = "se&nha=1";
        private readonly string diretorioAnterior = Environment.CurrentDirectory;
        private readonly string diretorio = Directory.CreateTempSubdirectory().FullName;
        private readonly List<StatusDNS> recebidos = new List<StatusDNS>();
        private Servidor servidor;

        public TarefaTests()
        {
            Environment.CurrentDirectory = diretorio;
        }

        public void Dispose()
        {
            Funcoes.atualizadorDNSevent -= receber;
            servidor?.parar();
            Environment.CurrentDirectory = diretorioAnterior;
            Directory.Delete(diretorio, true);
        }

        private void receber(StatusDNS status)
        {
            lock (recebidos)
            {
                recebidos.Add(status);
            }
        }

        /// <summary>
        /// Starts the stand-in for DNS on a free port and writes Configuracoes.json pointing at it.
        /// </summary>
        private void configurar(string DNS)
        {
            TcpListener livre = new TcpListener(IPAddress.Loopback, 0);
            livre.Start();
            int porta = ((IPEndPoint)livre.LocalEndpoint).Port;
            livre.Stop();
            servidor = new Servidor("127.0.0.1", porta, DNS, senha);
            servidor.iniciar();
            string url = "http://127.0.0.1:" + porta + "/";
            // A short interval, so that a timer restarted by another test's Tarefa still fires soon.
            File.WriteAllText("Configuracoes.json", "{\"DNS\": \"" + DNS + "\", \"senha\": \"" + senha + "\", \"intervaloVerificacaoMilisegundos\": 1000, "
                + "\"urlVerificacaoIP\": \"" + url + "\", \"urlAtualizacaoDNS\": \"" + url + "nic/update\"}");
        }

        [Fact]
        public void semConfiguracoesLancaExcecaoComAMensagem()
        {
            Exception ex = Assert.Throws<Exception>(() => new Tarefa());
            Assert.Equal("Could not find file '" + Path.Combine(diretorio, "Configuracoes.json") + "'.", ex.Message);
            Assert.Null(ex.InnerException);
            // The failed Tarefa's timer runs on and would stop the next Tarefa's timer at its tick.
            ((System.Timers.Timer)typeof(Tarefa).GetField("timer", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Dispose();
        }

        [Fact]
        public async Task atualizacaoManualDevolveARespostaEAvisaOsOuvintes()
        {
            configurar("manual.exemplo.com");
            Tarefa tarefa = new Tarefa();
            Funcoes.atualizadorDNSevent += receber;

            string resposta = await tarefa.atualizaDNS();

            Assert.Equal("good 127.0.0.1", resposta);
            StatusDNS status = Assert.Single(recebidos, s => s.DNS == "manual.exemplo.com");
            Assert.Equal(resposta, status.Status);
            Assert.Equal("127.0.0.1", status.IP);
        }

        [Fact]
        public async Task atualizacaoSemOuvinteDevolveAResposta()
        {
            configurar("semouvinte.exemplo.com");
            Tarefa tarefa = new Tarefa();

            Assert.Equal("good 127.0.0.1", await tarefa.atualizaDNS());
        }

        [Fact]
        public void atualizacaoAutomaticaChegaPeloTimer()
        {
            configurar("automatico.exemplo.com");
            new Tarefa();
            Funcoes.atualizadorDNSevent += receber;

            // The first tick comes 10 s after new Tarefa().
            StatusDNS status = null;
            for (int i = 0; i < 150 && status == null; i++)
            {
                Thread.Sleep(200);
                lock (recebidos)
                {
                    status = recebidos.Find(s => s.DNS == "automatico.exemplo.com");
                }
            }

            Assert.NotNull(status);
            Assert.Equal("good 127.0.0.1", status.Status);
        }
    }
}
