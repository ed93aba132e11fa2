using System;
using IT_ABS;

namespace Exemplo
{
    // Does the host program's part: holds the plug-in as a DLL_TEC and makes one call for each line
    // of standard input, such as "Limpar 2" or "ExibirTexto 1 1 Olá".
    class Program
    {
        static void Main()
        {
            DLL_TEC Tec = new IT_KEYTEC.IT_KEYTEC();
            string Comando;
            while ((Comando = Console.ReadLine()) != null)
            {
                string[] Palavras = Comando.Split(new[] { ' ' }, 4);
                int Linha = 0, Coluna = 0;
                bool Posicionado = Palavras.Length > 2 && int.TryParse(Palavras[1], out Linha) && int.TryParse(Palavras[2], out Coluna);
                bool Resultado;
                switch (Palavras[0])
                {
                    case "Apagar":
                        Resultado = Tec.Apagar();
                        break;
                    case "Limpar":
                        Resultado = Palavras.Length == 1 ? Tec.Limpar() : Tec.Limpar(int.Parse(Palavras[1]));
                        break;
                    case "Posicionar":
                        Resultado = Tec.Posicionar(int.Parse(Palavras[1]), int.Parse(Palavras[2]));
                        break;
                    case "ExibirTexto":
                        // The positioned form when the first two words are whole numbers; no text passes null.
                        Resultado = Posicionado ? Tec.ExibirTexto(Palavras.Length > 3 ? Palavras[3] : null, Linha, Coluna) : Tec.ExibirTexto(Comando.Substring(12));
                        break;
                    default:
                        Console.WriteLine("{0}: unknown call", Comando);
                        continue;
                }
                Console.WriteLine("{0} -> {1}", Comando, Resultado);
            }
        }
    }
}
