/*
 * Connects a program to sensors over a serial port. It queues incoming and outgoing RF1Message
 * objects and turns them into events and EASYBus calls. Bytes are read from the port when the port
 * signals data, or when a 500 ms poll finds at least 24 bytes waiting. Each read message goes into
 * the input queue. The buffer then raises a received event, and RF1 takes the oldest input message
 * and dispatches it by command. Outgoing requests go into the output queue, which a 125 ms buffer
 * timer checks. RF1 then removes the front message and writes it to the port. An interrupt alarm
 * from a sensor makes the buffer create a reset reply, put it at the front and have it sent at
 * once.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Timers;
using NeedfulThings;
using EASYBUSCommands;

namespace RF1Kommunikation
{
    /// <summary>
    /// Keeps two FIFO queues as plain arrays that are resized on every add and remove. Events carry
    /// their payload in the sender argument as an object array, with null EventArgs.
    /// </summary>
    public class RF1_NachrichtenPuffer
    {
        /// <summary>
        /// Selects the queue; any value other than EingangsPuffer goes down the output branches.
        /// </summary>
        public enum PufferTyp : short
        {
            EingangsPuffer = 0,
            AusgangsPuffer
        }

        #region Member
        /// <summary>
        /// Checks the output queue every 125 ms; each tick's handler restarts it.
        /// </summary>
        private System.Timers.Timer priv_TimersTimer_NachrichtSendenAuslösen;
        private bool priv_b_NachrichtSendenAuslösen;
        /// <summary>
        /// Set to true each time a message is taken from the output queue.
        /// </summary>
        private bool priv_b_WarteAufAntwort;
        /// <summary>
        /// Holds the target address of the last message taken from the output queue.
        /// </summary>
        private UInt32 priv_ui32_SerienNummer;
        private Timer priv_tmr_SendePauseZwischenZweiAnforderungen;
        private Timer priv_tmr_SendePauseZwischenAnfrageUndAntwort;
        private Timer priv_tmr_SendePauseBisZurNächstenÜbertragung;
        private RF1Message[] priv_NachrichtenEingangsPuffer;            // Messgeräte --> EASYLON
        private RF1Message[] priv_NachrichtenAusgangPuffer;             // EASYLON --> Messgeräte
        /// <summary>
        /// Each queue has its own lock, so input and output can be changed on different threads at
        /// the same time.
        /// </summary>
        private readonly object priv_obj_EingangsPufferSperre = new object();
        private readonly object priv_obj_AusgangsPufferSperre = new object();
        private DateTime priv_dt_ZeitpunktLetzteNachrichtGesendet;
        private DateTime priv_dt_ZeitpunktLetzteNachrichtEmpfangen;
        #endregion

        #region Events

        /// <summary>
        /// Raised with the generated InterruptZurücksetzen reply while the output lock is held, so
        /// a handler that takes from the output queue gets that reply first.
        /// </summary>
        public event EventHandler evh_InterruptMussQuittiertWerden;
        public event EventHandler evh_NachrichtStehtZumSendenBereit;
        public event EventHandler evh_NachrichtEmpfangen;

        #endregion

        #region Priv Properties

        private DateTime ZeitpunktLetzteNachrichtGesendet
        {
            get { return priv_dt_ZeitpunktLetzteNachrichtGesendet; }
        }

        private DateTime ZeitpunktLetzteNachrichtEmpfangen
        {
            get { return priv_dt_ZeitpunktLetzteNachrichtEmpfangen; }
        }

        #endregion

        #region Construktor, Destruktor
        /// <summary>
        /// Starts with both queues empty and starts the poll timer. AutoReset is set to false, so
        /// each tick fires once and the Elapsed handler starts the timer again.
        /// </summary>
        public RF1_NachrichtenPuffer()
        {
            priv_NachrichtenEingangsPuffer = new RF1Message[0];
            priv_NachrichtenAusgangPuffer = new RF1Message[0];
            priv_b_WarteAufAntwort = false;
            priv_b_NachrichtSendenAuslösen = true;

            priv_TimersTimer_NachrichtSendenAuslösen = new Timer();
            priv_TimersTimer_NachrichtSendenAuslösen.Interval = 125;
            priv_TimersTimer_NachrichtSendenAuslösen.Start();
            priv_TimersTimer_NachrichtSendenAuslösen.AutoReset = false;
            priv_TimersTimer_NachrichtSendenAuslösen.Enabled = true;

            priv_TimersTimer_NachrichtSendenAuslösen.Elapsed += new ElapsedEventHandler(priv_TimersTimer_NachrichtSendenAuslösen_Elapsed);
        }

        /// <summary>
        /// Stops and unhooks the poll timer and empties both queues, so messages still queued are
        /// dropped.
        /// </summary>
        public void Dispose()
        {
            priv_TimersTimer_NachrichtSendenAuslösen.Stop();
            priv_TimersTimer_NachrichtSendenAuslösen.Elapsed -= new ElapsedEventHandler(priv_TimersTimer_NachrichtSendenAuslösen_Elapsed);

            priv_NachrichtenEingangsPuffer = new RF1Message[0];
            priv_NachrichtenAusgangPuffer = new RF1Message[0];
            priv_b_WarteAufAntwort = false;
            priv_b_NachrichtSendenAuslösen = false;
        }
        #endregion

        /// <summary>
        /// Looks at the first output message without removing it and raises
        /// evh_NachrichtStehtZumSendenBereit with it. The subscriber removes and sends the message.
        /// For the whole tick the handler is unhooked from Elapsed, and finally hooks it back and
        /// restarts the timer even after an exception, so polling goes on.
        /// </summary>
        private void priv_TimersTimer_NachrichtSendenAuslösen_Elapsed(object sender, ElapsedEventArgs e)
        {
            Int32 i32_Size;
            RF1Message message;

            try
            {
                priv_TimersTimer_NachrichtSendenAuslösen.Elapsed -= new ElapsedEventHandler(priv_TimersTimer_NachrichtSendenAuslösen_Elapsed);

                                                                // Nachrichtenpuffer überprüfen, ob Nachricht zum Senden da ist
                i32_Size = 0;
                message = null;
                try
                {
                    lock (priv_obj_AusgangsPufferSperre)
                    {
                        // Only the front reference is read; the queue is not changed here.
                        i32_Size = priv_NachrichtenAusgangPuffer.Length;
                        if (i32_Size > 0)
                            message = priv_NachrichtenAusgangPuffer[0];
                    }
                }
                catch (Exception) { }
                if (i32_Size > 0 && message != null)
                {
                    try
                    {
                        if (evh_NachrichtStehtZumSendenBereit != null)
                        {
                            // The message goes in the sender slot as a one-element array;
                            // subscribers unpack it from there.
                            evh_NachrichtStehtZumSendenBereit(new object[] { message }, null);
                        }
                    }
                    catch (Exception) { }
                }
            }
            catch (Exception) { }
            finally
            {
                // The interval is reset before restart, so every later tick comes 125 ms after the
                // last handler ends.
                priv_TimersTimer_NachrichtSendenAuslösen.Interval = 125;
                priv_TimersTimer_NachrichtSendenAuslösen.Elapsed += new ElapsedEventHandler(priv_TimersTimer_NachrichtSendenAuslösen_Elapsed);
                priv_TimersTimer_NachrichtSendenAuslösen.Start();
            }
        }

        /// <summary>
        /// Adds a message to the chosen queue. For input it also stamps the receive time and raises
        /// evh_NachrichtEmpfangen synchronously while the input lock is held. An interrupt alarm
        /// also makes it create and queue a reset reply. All exceptions are swallowed, and finally
        /// makes sure the poll timer is running.
        /// </summary>
        public void NachrichtHinzufügen(PufferTyp param_PufferTpy, RF1Message param_RF1Nachricht)
        {
            RF1Message message;

            try
            {
                if (param_PufferTpy == PufferTyp.EingangsPuffer)
                {                               // === Eingang ===
                    // The lock is taken on a separate object, because Array.Resize replaces the
                    // array object.
                    lock (priv_obj_EingangsPufferSperre)
                    {
                        try
                        {
                            NachrichtHinzufügen(ref priv_NachrichtenEingangsPuffer, param_RF1Nachricht);
                        }
                        catch (Exception) { }

                        // Stamped even if the add above threw and was swallowed.
                        priv_dt_ZeitpunktLetzteNachrichtEmpfangen = DateTime.UtcNow;
                        // RF1's handler runs on this thread and takes the front input message. The
                        // Monitor lock is reentrant, so it can do so here. With [A] queued, adding
                        // B gives [A,B] and the handler receives A.
                        evh_NachrichtEmpfangen(new object[] { param_RF1Nachricht }, null);    // Event feuern

                                                        // Nachricht ist einGeräteZustandMeldung? Dann Antwort dazu erzeugen
                        if (param_RF1Nachricht.Kommando == Kommando.SensorInterruptAlarmOderDeltaÜberschreitung)
                        {
                            // The reply swaps the addresses of the alarm. An alarm from source
                            // 1234 to target 7 gives a reset from 7 to 1234, with the same channel
                            // and value.
                            message = new RF1Message();
                            message.QuellAdresse = param_RF1Nachricht.ZielAdresse;
                            message.ZielAdresse = param_RF1Nachricht.QuellAdresse;
                            message.Kommando = Kommando.InterruptZurücksetzen;
                            message.MessgrössenNummer = param_RF1Nachricht.MessgrössenNummer;
                            message.SensorMessWert = param_RF1Nachricht.SensorMessWert;

                            try
                            {
                                // The output lock is taken here, taken again inside the recursive
                                // add, and taken again by RF1's send handler. Monitor reentrancy
                                // lets the same thread pass each time. InterruptZurücksetzen is a
                                // priority command, so the reply sits at index 0 and is what gets
                                // sent.
                                lock (priv_obj_AusgangsPufferSperre)
                                {
                                    NachrichtHinzufügen(PufferTyp.AusgangsPuffer, message);
                                    evh_InterruptMussQuittiertWerden(new object[] { message }, null);       // Event feuern
                                }
                            }
                            catch (Exception) { }
                        }
                    }
                }
                else
                {
                    try
                    {                           // === Anfordern o d e r  Antwort auf Anforderung ===
                        lock (priv_obj_AusgangsPufferSperre)
                        {
                            NachrichtHinzufügen(ref priv_NachrichtenAusgangPuffer, param_RF1Nachricht);
                        }
                    }
                    catch (Exception) { }
                }
            }
            catch (Exception) { }
            finally
            {
                try
                {
                    // After a tick fires with AutoReset off, Enabled stays false until that
                    // handler's finally restarts the timer. Starting it here covers that gap.
                    if (!priv_TimersTimer_NachrichtSendenAuslösen.Enabled)
                    {
                        priv_TimersTimer_NachrichtSendenAuslösen.Interval = 125;
                        priv_TimersTimer_NachrichtSendenAuslösen.Start();
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Grows the array by one. The three interrupt commands go to index 0, after the existing
        /// entries are shifted back one; all other messages are appended. Example: [A,B] plus Q
        /// gives [A,B,null], then the copy gives [A,A,B], then [Q,A,B]. Array.Copy handles the
        /// overlap correctly. Convert.ToInt16 throws OverflowException above 32767 entries before
        /// the resize, so such a message is not added.
        /// </summary>
        private void NachrichtHinzufügen(ref RF1Message[] ref_NachrichtenPuffer, RF1Message param_RF1Nachricht)
        {
            Int16 i16_ArrayEntryNr;

            priv_TimersTimer_NachrichtSendenAuslösen.Start();

                                                // Nachricht in Puffer schreiben
            i16_ArrayEntryNr = Convert.ToInt16(ref_NachrichtenPuffer.Length);
            Array.Resize(ref ref_NachrichtenPuffer, ref_NachrichtenPuffer.Length + 1);
            if (param_RF1Nachricht.Kommando == Kommando.SensorInterruptQuittierung ||
                param_RF1Nachricht.Kommando == Kommando.SensorInterruptAlarmOderDeltaÜberschreitung ||
                param_RF1Nachricht.Kommando == Kommando.InterruptZurücksetzen)
            {                                   // Vorziehen im Puffer
                Array.Copy(ref_NachrichtenPuffer, 0, ref_NachrichtenPuffer, 1, i16_ArrayEntryNr);
                ref_NachrichtenPuffer[0] = param_RF1Nachricht;
            }
            else
            {
                ref_NachrichtenPuffer[i16_ArrayEntryNr] = param_RF1Nachricht;   // Hinten im Puffer
            }
        }

        /// <summary>
        /// Removes and returns the front message of the chosen queue under its lock, or null if the
        /// queue is empty. A take from the output queue also records the waiting flag, the target
        /// address and the send time.
        /// </summary>
        public RF1Message NachrichtAusPufferAbholen(PufferTyp param_PufferTpy)
        {
            RF1Message message = null;

            if (param_PufferTpy == PufferTyp.EingangsPuffer)
            {                                   // === Eingang ===
                lock (priv_obj_EingangsPufferSperre)
                {
                    if (priv_NachrichtenEingangsPuffer.Length > 0)
                    {
                        message = NachrichtAusPufferAbholen(ref priv_NachrichtenEingangsPuffer);
                    }
                }
            }
            else
            {                                   // === Ausgang ===
                lock (priv_obj_AusgangsPufferSperre)
                {
                    if (priv_NachrichtenAusgangPuffer.Length > 0)
                    {
                        message = NachrichtAusPufferAbholen(ref priv_NachrichtenAusgangPuffer);
                        priv_b_WarteAufAntwort = true;
                        priv_ui32_SerienNummer = message.ZielAdresse;
                        priv_dt_ZeitpunktLetzteNachrichtGesendet = DateTime.UtcNow;
                    }
                }
            }
            return message;
        }

        /// <summary>
        /// Shifts every entry forward one place and shrinks the array. Example: [Q,A,B] returns Q,
        /// the copy gives [A,B,B], and the resize gives [A,B].
        /// </summary>
        private RF1Message NachrichtAusPufferAbholen(ref RF1Message[] ref_NachrichtenPuffer)
        {
            RF1Message message = null;

            if (ref_NachrichtenPuffer != null && ref_NachrichtenPuffer.Length > 0)
            {
                message = ref_NachrichtenPuffer[0];
                Array.Copy(ref_NachrichtenPuffer, 1, ref_NachrichtenPuffer, 0, ref_NachrichtenPuffer.Length - 1);
                Array.Resize(ref ref_NachrichtenPuffer, ref_NachrichtenPuffer.Length - 1);
            }

            return message;
        }
    }



    /// <summary>
    /// Owns the serial port, the message buffer and the EASYBusTranslation object. It turns buffer
    /// events into its own events and EASYBus calls, and public methods into outgoing request
    /// messages.
    /// </summary>
    public class RF1
    {
        #region Events
        public event EventHandler evh_NeuenMesswertEmpfangen;
        public event EventHandler evh_NeueSchaltParameterEmpfangen;
        public event EventHandler evh_SensorQuitierungen;
        #endregion

        #region Properties

        public double Messwert
        {
            get { return priv_dbl_Messwert; }
        }
        #endregion

        #region Member

        /// <summary>
        /// Replaced by the constructor argument.
        /// </summary>
        private string priv_str_VerzeichnisPfadUndDateiName = SystemInfo.DirectoryPath.Personal + "\\RF1.XML";
        private RF1_NachrichtenPuffer priv_NachrichtenPuffer;
        /// <summary>
        /// One-shot 500 ms poll. The receive handler stops and restarts it around each read pass.
        /// </summary>
        private Timer priv_tmr_DatenPrüfung;
        private EASYBusTranslation priv_EASYBusTranslation;
        private double priv_dbl_Messwert;
        /// <summary>
        /// Null until EBOpenCom creates it and again after EBCloseCom; the send and receive paths
        /// need it set.
        /// </summary>
        private SerialPort priv_ComPort;
        
        #endregion

        #region Konstruktor, Destruktor, Common Methods

        /// <summary>
        /// Sets the path, creates the buffer and translation objects, starts the poll and hooks the
        /// three buffer events. Any exception is swallowed, so later members may stay null.
        /// </summary>
        public RF1(string param_str_VerzeichnisPfadUndDateiName) 
        {
            try
            {
                priv_str_VerzeichnisPfadUndDateiName = param_str_VerzeichnisPfadUndDateiName;
                priv_NachrichtenPuffer = new RF1_NachrichtenPuffer();
                priv_EASYBusTranslation = new EASYBusTranslation();
                priv_EASYBusTranslation.VerzeichnisPfadUndDateiName = priv_str_VerzeichnisPfadUndDateiName;
                priv_tmr_DatenPrüfung = new Timer();
                priv_tmr_DatenPrüfung.AutoReset = false;
                priv_tmr_DatenPrüfung.Interval = 500;
                priv_tmr_DatenPrüfung.Elapsed += new ElapsedEventHandler(priv_tmr_DatenPrüfung_Elapsed);
                priv_tmr_DatenPrüfung.Start();
                priv_NachrichtenPuffer.evh_InterruptMussQuittiertWerden += new EventHandler(priv_NachrichtenPuffer_evh_InterruptMussQuittiertWerden);
                priv_NachrichtenPuffer.evh_NachrichtEmpfangen += new EventHandler(priv_NachrichtenPuffer_evh_NachrichtEmpfangen);
                priv_NachrichtenPuffer.evh_NachrichtStehtZumSendenBereit += new EventHandler(priv_NachrichtenPuffer_evh_NachrichtStehtZumSendenBereit);
            }
            catch { }
        }

        /// <summary>
        /// Stops the poll and disposes the buffer before unhooking its events; the serial port is
        /// left as it is.
        /// </summary>
        public void Dispose()
        {
            priv_tmr_DatenPrüfung.Stop();
            priv_tmr_DatenPrüfung.Elapsed -= new ElapsedEventHandler(priv_tmr_DatenPrüfung_Elapsed);
            priv_NachrichtenPuffer.Dispose();
            priv_NachrichtenPuffer.evh_InterruptMussQuittiertWerden -= new EventHandler(priv_NachrichtenPuffer_evh_InterruptMussQuittiertWerden);
            priv_NachrichtenPuffer.evh_NachrichtEmpfangen -= new EventHandler(priv_NachrichtenPuffer_evh_NachrichtEmpfangen);
            priv_NachrichtenPuffer.evh_NachrichtStehtZumSendenBereit -= new EventHandler(priv_NachrichtenPuffer_evh_NachrichtStehtZumSendenBereit);
        }

        /// <summary>
        /// Ignores the message in sender. It takes whatever is at the front of the output queue
        /// now, which can be a priority message added after the tick looked.
        /// </summary>
        private void priv_NachrichtenPuffer_evh_NachrichtStehtZumSendenBereit(object sender, System.EventArgs e)
        {
            RF1Message message;

            try
            {
                // The handler detaches itself so that one take-and-send is finished before the
                // next one starts. The handler is reattached in finally, even if sending throws.
                priv_NachrichtenPuffer.evh_NachrichtStehtZumSendenBereit -= new EventHandler(priv_NachrichtenPuffer_evh_NachrichtStehtZumSendenBereit);

                message = priv_NachrichtenPuffer.NachrichtAusPufferAbholen(RF1_NachrichtenPuffer.PufferTyp.AusgangsPuffer);
                if (message != null)
                {
                    message.NachrichtÜberSchnittstelleSenden(priv_ComPort);
                }
            }
            catch (Exception) { }
            finally
            {
                priv_NachrichtenPuffer.evh_NachrichtStehtZumSendenBereit += new EventHandler(priv_NachrichtenPuffer_evh_NachrichtStehtZumSendenBereit);
            }
        }

        /// <summary>
        /// Takes the oldest input message. Only when the queue is already empty does it use the
        /// message passed in sender. One queued message is used up per received message, so the
        /// queue drains as fast as it fills.
        /// </summary>
        private void priv_NachrichtenPuffer_evh_NachrichtEmpfangen(object sender, System.EventArgs e)
        {
            RF1Message message;
            Object[] object_array = sender as Object[];

            message = priv_NachrichtenPuffer.NachrichtAusPufferAbholen(RF1_NachrichtenPuffer.PufferTyp.EingangsPuffer);
            if (message == null)
                message = object_array[0] as RF1Message;


            if (message != null)
            {
                // SensorMesswert and alarms raise evh_NeuenMesswertEmpfangen with [message, value]
                // and also forward the value through MesswertZuweisen. Delta values only raise the
                // event. Parameter reports pass [message, null]. The three confirmation commands
                // raise evh_SensorQuitierungen. Any other command is ignored.
                switch (message.Kommando)
                {                   // Kommandoauswertung
                    case Kommando.SensorMesswert:
                        if (evh_NeuenMesswertEmpfangen != null)
                            evh_NeuenMesswertEmpfangen(new object[] { message, message.SensorMessWert }, null);
                        MesswertZuweisen(message);
                        break;
                    case Kommando.SensorInterruptAlarmOderDeltaÜberschreitung:
                        if (evh_NeuenMesswertEmpfangen != null)
                            evh_NeuenMesswertEmpfangen(new object[] { message, message.SensorMessWert }, null);
                        MesswertZuweisen(message);
                        break;
                    case Kommando.SensorDeltaWert:
                        if (evh_NeuenMesswertEmpfangen != null)
                            evh_NeuenMesswertEmpfangen(new object[] { message, message.SensorMessWert }, null);
                        break;
                    case Kommando.SensorMessUndSchaltParameter:
                        if (evh_NeueSchaltParameterEmpfangen != null)
                            evh_NeueSchaltParameterEmpfangen(new object[] { message, null }, null);
                        break;
                    case Kommando.SensorBestätigtNeuenAccessPoint:
                    case Kommando.SensorInterruptQuittierung:
                    case Kommando.SensorBestätigtMessUndSchaltParameterSchreiben:
                        if (evh_SensorQuitierungen != null)
                            evh_SensorQuitierungen(new object[] { message, null }, null);
                        break;
                }
            }
        }

        /// <summary>
        /// Sends the front output message at once, without waiting for the next buffer tick; that
        /// is the reset reply just put there.
        /// </summary>
        private void priv_NachrichtenPuffer_evh_InterruptMussQuittiertWerden(object sender, System.EventArgs e)
        {
            RF1Message message;

            message = priv_NachrichtenPuffer.NachrichtAusPufferAbholen(RF1_NachrichtenPuffer.PufferTyp.AusgangsPuffer);
            if (message != null)
            {
                message.NachrichtÜberSchnittstelleSenden(priv_ComPort);
            }
        }

        /// <summary>
        /// Covers data that arrived while the DataReceived handler was unhooked. It reads only when
        /// at least 24 bytes are waiting.
        /// </summary>
        private void priv_tmr_DatenPrüfung_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (priv_ComPort != null && priv_ComPort.IsOpen && priv_ComPort.BytesToRead >= 24)
            {
                priv_ComPort_DataReceived(sender, null);
            }
        }

        #endregion

        /// <summary>
        /// Reads a follow value from sender[0] and requests a measurement for that serial number on
        /// channel 0. Convert.ToUInt32 throws if the value is negative or too large.
        /// </summary>
        private void priv_EASYBusTranslation_evh_MesswertAnfordern(object sender, System.EventArgs e)
        {
            Object[] object_array = sender as Object[];

            UInt32 ui32_FolgeWert = System.Convert.ToUInt32(object_array[0]);

            MesswertEinlesenSenden(ui32_FolgeWert, 0);
        }

        private void priv_ComPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// The timer and the DataReceived event are both paused, so the two triggers cannot run
        /// this loop at the same time. Each pass creates one message that reads its bytes from the
        /// port.
        /// </summary>
        private void priv_ComPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            int i32_Size;

            priv_tmr_DatenPrüfung.Stop();
            priv_ComPort.DataReceived -= new SerialDataReceivedEventHandler(priv_ComPort_DataReceived);

            // The loop always runs once. It repeats while at least 20 bytes remain, so a shorter
            // leftover waits for the next event or poll.
            do
            {                                       // Daten an empfangenden Puffer weiterleiten
                i32_Size = priv_ComPort.BytesToRead;
                if (i32_Size > 0)
                {
                    RF1Message message = new RF1Message();
                    // A failed or incomplete read, or a source address of 0, drops the message.
                    if (message.NachrichtVonSchnittstelleAbholen(priv_ComPort) == Fehlermeldungen.KeineMeldung
                        && message.QuellAdresse != 0)
                        priv_NachrichtenPuffer.NachrichtHinzufügen(RF1_NachrichtenPuffer.PufferTyp.EingangsPuffer, message);
                }
            } while (priv_ComPort.BytesToRead >= 20);

            // Hooking the event back on before restarting the poll makes both receive triggers
            // active again.
            priv_ComPort.DataReceived += new SerialDataReceivedEventHandler(priv_ComPort_DataReceived);
            priv_tmr_DatenPrüfung.Start();
        }

        /// <summary>
        /// Queues a MesswertAnfordern request for the given serial number. The channel is cast to a
        /// byte, so in an unchecked context 300 becomes 44.
        /// </summary>
        public void MesswertEinlesenSenden(UInt32 param_ui32_ZielSerienNummer, UInt16 param_ui16_MessKanal)
        {
            RF1Message message;

            message = new RF1Message();
            message.Kommando = Kommando.MesswertAnfordern;
            message.MessgrössenNummer = (Byte)param_ui16_MessKanal;
            message.ZielAdresse = param_ui32_ZielSerienNummer;

            priv_NachrichtenPuffer.NachrichtHinzufügen(RF1_NachrichtenPuffer.PufferTyp.AusgangsPuffer, message);
        }

        /// <summary>
        /// Queues a parameter write. AlarmArt gets the max-alarm flag, and the interval in
        /// milliseconds becomes the measuring cycle, so 60000 gives one minute.
        /// </summary>
        public void MessUndSchaltParameterSetzen(UInt32 param_ui32_ZielSerienNummer, UInt16 param_ui16_MessKanal, Boolean param_b_AlarmAktiv,
            double param_dbl_AlarmWert, double param_dbl_Hysterese, Boolean param_b_MaxAlarm, Boolean param_b_DeltaAktiv, double param_dbl_DeltaWert, 
            Int32 param_i32_MessInterval)
        {
            RF1Message message;

            message = new RF1Message();
            message.Kommando = Kommando.MessUndSchaltParameterSchreiben;
            message.ZielAdresse = param_ui32_ZielSerienNummer;
            message.MessgrössenNummer = (Byte)param_ui16_MessKanal;
            message.AlarmAktiv = param_b_AlarmAktiv;
            message.Alarm = param_dbl_AlarmWert;
            message.AlarmArt = param_b_MaxAlarm;
            message.Hysterese = param_dbl_Hysterese;
            message.DeltaWert = param_dbl_DeltaWert;
            message.DeltaAktiv = param_b_DeltaAktiv;
            message.MessZyklus = new TimeSpan(0, 0, 0, 0, param_i32_MessInterval);

            priv_NachrichtenPuffer.NachrichtHinzufügen(RF1_NachrichtenPuffer.PufferTyp.AusgangsPuffer, message);
        }

        /// <summary>
        /// Queues a parameter read for channel 0 of the given serial number.
        /// </summary>
        public void MessUndSchaltParameterLesen(UInt32 param_ui32_ZielSerienNummer)
        {
            RF1Message message;

            message = new RF1Message();
            message.Kommando = Kommando.MessUndSchaltParameterLesen;
            message.MessgrössenNummer = 0;
            message.ZielAdresse = param_ui32_ZielSerienNummer;

            priv_NachrichtenPuffer.NachrichtHinzufügen(RF1_NachrichtenPuffer.PufferTyp.AusgangsPuffer, message);
        }

        /// <summary>
        /// Uses two EASYBus calls. The first passes the source address in i32_ID by reference, with
        /// object id 255 and SAD_GET_OBJ_FROM_ID_DOUBLE, and gets back the value used as a base.
        /// The channel is added to that base to give the object id that receives the measured
        /// value. A base of 100 and channel 2 gives id 102. Returns true for any non-null message,
        /// whatever EBTransmit returns.
        /// </summary>
        private Boolean MesswertZuweisen(RF1Message param_Message)
        {
            Int16 i16_ID;
            Int32 i32_ID;
            Int16 i16_Wert;
            double dbl_Wert;

            if (param_Message != null)
            {
                i16_ID = 255;
                i16_Wert = 0;
                // Convert.ToInt32 throws OverflowException for addresses above Int32.MaxValue.
                i32_ID = System.Convert.ToInt32(param_Message.QuellAdresse);
                dbl_Wert = 0.0;
                priv_EASYBusTranslation.EBTransmit(i16_ID, EASYBUSCommands.EBTransmitFunktion.SAD_GET_OBJ_FROM_ID_DOUBLE, ref i16_Wert, ref dbl_Wert, ref i32_ID);
                
                // Convert.ToInt16 throws if base plus channel is above 32767.
                i16_ID = System.Convert.ToInt16(i32_ID + param_Message.MessgrössenNummer);
                dbl_Wert = param_Message.SensorMessWert;
                priv_EASYBusTranslation.EBTransmit(i16_ID, EASYBUSCommands.EBTransmitFunktion.OBJ_INT_PROCESS, ref i16_Wert, ref dbl_Wert, ref i32_ID);
                return true;
            }
            return false;
        }

        #region EASYBus Community Functions

        public event EventHandler evh_FoundModule;

        /// <summary>
        /// The setter accepts only paths of files that exist; other values are ignored without an
        /// error. A new path is also passed to the translation object when it differs.
        /// </summary>
        public string VerzeichnisPfadUndDateiName
        {
            get 
            {
                return priv_str_VerzeichnisPfadUndDateiName; 
            }
            set 
            {
                if (File.Exists(value))
                {
                    if (priv_str_VerzeichnisPfadUndDateiName != value)
                    {
                        priv_str_VerzeichnisPfadUndDateiName = value;
                    }

                    if (priv_EASYBusTranslation != null && priv_EASYBusTranslation.VerzeichnisPfadUndDateiName != value)
                    {
                        priv_EASYBusTranslation.VerzeichnisPfadUndDateiName = value; 
                    }
                }
            }
        }

        /// <summary>
        /// Forwards module-found events only while EBSysinit runs. Events raised after it returns
        /// are not passed on, and its result is returned as it is.
        /// </summary>
        public Int16 Sysinit()
        {
            Int16 i16_Ergebnis;

            priv_EASYBusTranslation.evh_FoundModule += new EventHandler(priv_EASYBusTranslation_evh_FoundModule);

            i16_Ergebnis = priv_EASYBusTranslation.EBSysinit(255);

            priv_EASYBusTranslation.evh_FoundModule -= new EventHandler(priv_EASYBusTranslation_evh_FoundModule);

            return i16_Ergebnis;
        }

        /// <summary>
        /// Passes sender on as an object array; any other sender type arrives as null.
        /// </summary>
        private void priv_EASYBusTranslation_evh_FoundModule(object sender, System.EventArgs e)
        {
            if (evh_FoundModule != null)
            {
                evh_FoundModule(sender as Object[], e);
            }
        }

        /// <summary>
        /// Creates the port only once, as COM plus the number, at 115200 baud, 8 data bits, no
        /// parity and two stop bits, then opens and closes it at once as a check. A failed check is
        /// swallowed and 0 is still returned. The code returns -22 when a port already exists.
        /// </summary>
        public Int16 EBOpenCom(Int16 param_i16_ComPortNummer, Int16 param_i16_BaudRate, Int16 param_i16_PegelWandler)
        {
            if (priv_ComPort == null)
            {
                priv_EASYBusTranslation.ComPortNumber = param_i16_ComPortNummer;
                priv_ComPort = new SerialPort("COM"+param_i16_ComPortNummer.ToString(), 115200, Parity.None, 8, StopBits.Two);
                priv_ComPort.DataReceived += new SerialDataReceivedEventHandler(priv_ComPort_DataReceived);
                priv_ComPort.ErrorReceived += new SerialErrorReceivedEventHandler(priv_ComPort_ErrorReceived);
                try
                {
                    priv_ComPort.Open();
                    priv_ComPort.Close();
                }
                catch (Exception) { }
                return 0;
            }
            else
                return -22;
        }

        /// <summary>
        /// Needs a port created by EBOpenCom. Setting the field to null lets EBOpenCom create a new
        /// port afterwards.
        /// </summary>
        public Int16 EBCloseCom()
        {
            priv_ComPort.Close();
            priv_ComPort.DataReceived -= new SerialDataReceivedEventHandler(priv_ComPort_DataReceived);
            priv_ComPort.ErrorReceived -= new SerialErrorReceivedEventHandler(priv_ComPort_ErrorReceived);
            priv_ComPort.Dispose();
            priv_ComPort = null;
            return 0;
        }

        /// <summary>
        /// Opens the port on first use and passes the call to EASYBusTranslation. Returns -22 if
        /// opening or that first call throws; when the port is already open, exceptions from the
        /// call are not caught.
        /// </summary>
        public Int16 EBTransmit(Int16 param_i16_Address, EASYBUSCommands.EBTransmitFunktion param_TransmitCode, ref Int16 ref_i16_Priority, ref double ref_dbl_Float, ref Int32 ref_i32_Integer)
        {
            Int16 i16_Ergebnis;

            if (!priv_ComPort.IsOpen)
            {
                try
                {
                    priv_ComPort.Open();
                    i16_Ergebnis = priv_EASYBusTranslation.EBTransmit(param_i16_Address, param_TransmitCode, ref ref_i16_Priority, ref ref_dbl_Float, ref ref_i32_Integer);
                }
                catch (Exception) 
                {
                    i16_Ergebnis = -22; 
                }
            }
            else
                return priv_EASYBusTranslation.EBTransmit(param_i16_Address, param_TransmitCode, ref ref_i16_Priority, ref ref_dbl_Float, ref ref_i32_Integer);

            return i16_Ergebnis;
        }

        /// <summary>
        /// Passes the call straight to EASYBusTranslation.
        /// </summary>
        public Int16 AdresseAusIDNummerUndKanalBerechnen(UInt32 param_ui32_SerienNummer, UInt16 param_ui16_MessKanal)
        {
            return priv_EASYBusTranslation.AdresseAusIDNummerUndKanalBerechnen(param_ui32_SerienNummer, param_ui16_MessKanal);
        }

        #endregion
    }
}
