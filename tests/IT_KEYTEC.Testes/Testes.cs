/*
 * Checks the IT_KEYTEC plug-in through DLL_TEC by pointing Console.Out at a StringWriter, where
 * the stub port driver prints each written byte. Each test calls the plug-in and then compares the
 * captured bytes, in order, with an expected hex sequence; Bytes polls because the bytes arrive
 * from a worker thread.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using IT_ABS;
using Xunit;

namespace IT_KEYTEC.Testes
{
    // One class, so that no two tests share Console.Out at once.
    public class Testes
    {
        DLL_TEC Tec = new IT_KEYTEC();
        StringWriter Saida = new StringWriter();

        public Testes()
        {
            Console.SetOut(Saida);
        }

        // Waits for the worker thread to write Quantos bytes, then a little more for any extra one.
        private string Bytes(int Quantos)
        {
            // Polls at most 200 times 50 ms, about ten seconds, so a missing byte ends in a failed
            // comparison rather than a hang.
            for (int i = 0; i < 200 && Escritos().Length < Quantos; i++)
            {
                Thread.Sleep(50);
            }
            Thread.Sleep(100);
            return string.Join(" ", Escritos());
        }

        private string[] Escritos()
        {
            // Keeps only the hex value from lines such as "0x60 <- 0x4F", giving "4F"; lines for
            // any other address stay whole.
            return Saida.ToString().Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(Linha => Linha.Trim().Replace("0x60 <- 0x", "")).ToArray();
        }

        [Fact]
        public void ApagarDesligaODisplay()
        {
            Assert.True(Tec.Apagar());
            Assert.Equal("A0 13 A5 20 A0 13", Bytes(6));
        }

        [Fact]
        public void LimparLimpaODisplay()
        {
            Assert.True(Tec.Limpar());
            Assert.Equal("A0 01", Bytes(2));
        }

        [Fact]
        public void LimparLinhaEscreveQuarentaEspacos()
        {
            Assert.True(Tec.Limpar(2));
            Assert.Equal("A0 C0 08 " + string.Join(" ", Enumerable.Repeat("20", 40)) + " 09", Bytes(44));
        }

        [Fact]
        public void PosicionarSoNasDuasLinhas()
        {
            Assert.True(Tec.Posicionar(1, 20));
            Assert.True(Tec.Posicionar(3, 1));
            Assert.True(Tec.Posicionar(2, 1));
            Assert.Equal("A0 93 A0 C0", Bytes(4));
        }

        [Fact]
        public void ExibirTextoTiraOsAcentos()
        {
            Assert.True(Tec.ExibirTexto("Olá"));
            Assert.Equal("08 4F 6C 61 09", Bytes(5));
        }

        [Fact]
        public void ExibirTextoNaPosicao()
        {
            Assert.True(Tec.ExibirTexto("Ção", 2, 5));
            Assert.False(Tec.ExibirTexto(null, 1, 1));
            // The null call returns false after writing A0 80 08.
            Assert.Equal("A0 C4 08 43 61 6F 09 A0 80 08", Bytes(10));
        }
    }
}
