// Plain stand-in for the host program's IT_ABS library and its port driver, which are not here:
// DLL_TEC is the base through which the host drives a display plug-in, and Porta.WinIo prints
// each byte it is given instead of writing it to an I/O port.
using System;

namespace IT_ABS
{
    public abstract class DLL_TEC
    {
        public abstract bool Apagar();
        public abstract bool ExibirTexto(string Texto);
        public abstract bool ExibirTexto(string Texto, int Linha, int Coluna);
        public abstract bool Limpar();
        public abstract bool Limpar(int Linha);
        public abstract bool Posicionar(int Linha, int Coluna);
    }
}

namespace IT_ABS.KcmsW32
{
    public static class Porta
    {
        public static class WinIo
        {
            // No driver to start here.
            public static bool Iniciar()
            {
                return true;
            }

            public static bool Escrever(int Endereco, byte Valor, int Tamanho)
            {
                Console.WriteLine("0x{0:X2} <- 0x{1:X2}", Endereco, Valor);
                return true;
            }
        }
    }
}
