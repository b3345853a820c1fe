/*
 * Settings Tarefa deserializes from Configuracoes.json; null URLs there fall back on Tarefa's own
 * default addresses.
 */
using System.Text.Json;

namespace Ferramentas
{
    class Configuracoes
    {
        public string DNS { get ; set; }
        public string senha { get; set; }
        public double intervaloVerificacaoMilisegundos { get; set; }
        public string urlVerificacaoIP { get; set; }
        public string urlAtualizacaoDNS { get; set; }
        
    }
}
