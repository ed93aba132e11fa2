/*
 * Drives a text display with two addressable lines by writing command and character bytes to
 * address 0x60 through Porta.WinIo, as an implementation of DLL_TEC. Every public operation
 * becomes a sequence of Escrever calls. Each call appends an address/value pair to a shared queue
 * and starts a worker thread, which drains the queue in order with Porta.WinIo.Escrever. Public
 * methods therefore return before their bytes reach the port, and a true result only means the
 * bytes were queued. WinIo is initialized in the constructor, before any write can be queued.
 */
using IT_ABS.KcmsW32;
using System.Collections;
using IT_ABS;
using System.Windows.Forms;
using System.Threading;



namespace IT_KEYTEC
{
    public class IT_KEYTEC : DLL_TEC 
    {
      /// <summary>
      /// Pending writes in FIFO order. The caller's thread adds at the end and the worker removes
      /// index 0, which is why the list uses the synchronized wrapper.
      /// </summary>
      ArrayList ListaBytes  = ArrayList.Synchronized(new ArrayList());
      /// <summary>
      /// Holds only the most recently started worker thread.
      /// </summary>
      Thread Processo = null;
      bool ProcessandoArray = false;

      public IT_KEYTEC()
        {
            Porta.WinIo.Iniciar();
        }

       private class _CfgByte
        {
            public int Endereco = 0;
            public byte Valor = 0;
        }

        /// <summary>
        /// Writes the head item before removing it, so an item stays in the queue until its port
        /// write returns.
        /// </summary>
        private void Processamento()
        {
            // Runs until the queue is empty, then the thread ends; one thread at a time drains it.
            lock (this)
            while (ListaBytes.Count != 0)
            {
                try
                {
                    Application.DoEvents();
                    Porta.WinIo.Escrever(((_CfgByte)ListaBytes[0]).Endereco, ((_CfgByte)ListaBytes[0]).Valor, 1);
                    Application.DoEvents();
                    ListaBytes.RemoveAt(0);
                }
                catch
                {

                }
            }

            

        }

        private void DisparaItens()
        {
                // The flag is cleared right after Start, so each queued byte starts a new thread.
                // The lock in Processamento makes later threads wait, and they exit once they find
                // the queue already empty.
                if (ProcessandoArray == false)
                {
                    ProcessandoArray = true;
                    Processo = new Thread(Processamento);
                    Processo.Start();
                    ProcessandoArray = false;
                }

        }

        private void Escrever(int Endereco, byte Valor)
        {
            _CfgByte Guarda = new _CfgByte();

            Guarda.Endereco = Endereco;
            Guarda.Valor = Valor;
            ListaBytes.Add(Guarda);
            DisparaItens();
           
        }

        /// <summary>
        /// Sleeps 1 ms after each queued byte, which limits how fast callers add to the queue.
        /// </summary>
        private void Pausa()
        {
            Thread.Sleep(1);
        }


        #region DLL_TEC Members

        /// <summary>
        /// Queues three two-byte pairs, beginning with 0xA0, 0xA5 and 0xA0, with a pause after
        /// every byte. The first and last pairs are identical.
        /// </summary>
        public override bool Apagar()
        {
            this.Escrever(0x60,0xA0);
            this.Pausa();
            this.Escrever(0x60, 0x13);
            this.Pausa();

            this.Escrever(0x60, 0xA5);
            this.Pausa();
            this.Escrever(0x60, 0x20);
            this.Pausa();


            this.Escrever(0x60, 0xA0);
            this.Pausa();
            this.Escrever(0x60, 0x13);
            this.Pausa();

            return true;
        }

        /// <summary>
        /// Maps the listed accented Portuguese letters to plain ASCII letters, for example 'ã' to
        /// 'a' and 'Ç' to 'C'. Any other character, including unlisted ones such as 'â', is
        /// returned unchanged.
        /// </summary>
        private char FiltraChr(char C)
        {
            switch (C)
            {
                case 'ã':
                    return 'a';
                case 'á':
                    return 'a';
                case 'à':
                    return 'a';
                case 'Á':
                    return 'A';
                case 'À':
                    return 'A';
                case 'Ã':
                    return 'A';
                case 'É':
                    return 'E';
                case 'é':
                    return 'e';
                case 'Í':
                    return 'I';
                case 'í':
                    return 'i';
                case 'ó':
                    return 'o';
                case 'Ó':
                    return 'O';
                case 'õ':
                    return 'o';
                case 'Õ':
                    return 'O';
                case 'ú':
                    return 'u';
                case 'Ú':
                    return 'U'; 
                case 'ç':
                    return 'c';
                case 'Ç':
                    return 'C';
                default:
                    return C;
            }


        }

        public override bool ExibirTexto(string Texto)
        {

            //Abre linha de comandos
            this.Escrever(0x60, 0x08);
            this.Pausa();

            for (int i = 0; i < Texto.Length ; i++)
            {
                char C = this.FiltraChr(Texto[i]);
                // The byte cast keeps only the low 8 bits of the character, so characters above
                // U+00FF are not sent intact.
                this.Escrever(0x60, (byte)C); 
                this.Pausa();
            }



            //Fecha linha de comandos
            this.Escrever(0x60,0x09);
            this.Pausa();

            return true;
        }

        /// <summary>
        /// Any exception from positioning or queuing is turned into false. Port writes happen on
        /// the worker thread, so their failures do not reach this method.
        /// </summary>
        public override bool ExibirTexto(string Texto, int Linha, int Coluna)
        {
            try
            {
                this.Posicionar(Linha, Coluna);
                return this.ExibirTexto(Texto);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sends 0xA0 followed by 0x01, using the same 0xA0 prefix that Posicionar sends before its
        /// column byte.
        /// </summary>
        public override bool Limpar()
        {
            this.Escrever(0x60,0xA0);
            this.Pausa();
            this.Escrever(0x60,0x01);
            this.Pausa();

            return true;
        }

        public override bool Limpar(int Linha)
        {
            try
            {
                this.Posicionar(Linha, 1);
                // Forty spaces written from column 1 overwrite the line. The string's length sets
                // how many columns are blanked.
                this.ExibirTexto("                                        ");
                return true;
            }
            catch
            {
                return false;
            }
        }

        public override bool Posicionar(int Linha, int Coluna)
        {
            if (Linha == 1)
            {
                //Comando modo de digitacao de comandos
                this.Escrever(0x60, 0xA0);
                this.Pausa();
                this.Escrever(0x60, (byte)(0x7F + Coluna));
                this.Pausa();

            }
            else if (Linha == 2)
            {
                //Comando modo de digitacao de comandos
                this.Escrever(0x60, 0xA0);
                this.Pausa();
                this.Escrever(0x60, (byte)(0xBF + Coluna));
                this.Pausa();

            }
            return true;
        }

        #endregion
    }
}
