/*
 * Tests the radio-sensor driver and its translation layer with no receiver attached. The frame
 * tests build messages and read their byte layout back. The sensor-file tests write an XML
 * description of two sensors with three channels in all to a temp file. The driver then reports
 * each channel as a found-module array, and those arrays are fed to a navigation panel as the main
 * form would do. Finally the translation layer is asked for alarm limits, which it answers from
 * the file. Each temp file is deleted in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using RF1Kommunikation;
using EASYBUSCommands;
using SideNavigationPanel;
using Xunit;

namespace ProgrammGeruest.Tests
{
    /// <summary>
    /// The radio-sensor receiver of 013.
    /// </summary>
    public class RF1Tests
    {
        [Fact]
        public void FrameCarriesCommandAndValueAndAChecksumThatZeroesTheSum()
        {
            // Parameter-write frame layout: byte 0 is a fixed 0xCC, byte 9 the length (17 plus
            // 13), byte 10 the command. The alarm travels as hundredths in a low-byte-first word
            // at bytes 13 and 14, so 23.45 becomes 2345.
            RF1Message l_Message = new RF1Message();
            l_Message.Kommando = Kommando.MessUndSchaltParameterSchreiben;
            l_Message.Alarm = 23.45;
            byte[] l_Frame = l_Message.DatenByteBlock;

            Assert.Equal(0xCC, l_Frame[0]);
            Assert.Equal(13 + 17, l_Frame[9]);
            Assert.Equal((byte)Kommando.MessUndSchaltParameterSchreiben, l_Frame[10]);
            Assert.Equal(2345, l_Frame[13] + (l_Frame[14] << 8));
            // The last byte is the checksum, chosen so that the sum of all bytes including it is 0
            // modulo 256.
            Assert.Equal(RF1Message.PrüfsummeBerechnen(l_Frame), l_Frame[l_Frame.Length - 1]);
            Assert.Equal(0, l_Frame.Sum(b => b) % 256);
        }
        [Fact]
        public void ParameterReadCarriesOnlyTheMeasurandAndTakesNoParameterValues()
        {
            // A read frame carries only the measurand number, at byte 11. The alarm flag and cycle
            // set here do not enlarge it, so the length byte is 17 plus 2.
            RF1Message l_Message = new RF1Message();
            l_Message.Kommando = Kommando.MessUndSchaltParameterLesen;
            l_Message.MessgrössenNummer = 1;
            l_Message.AlarmAktiv = true;
            l_Message.MessZyklus = TimeSpan.FromMinutes(1);
            byte[] l_Frame = l_Message.DatenByteBlock;

            Assert.Equal(2 + 17, l_Frame[9]);
            Assert.Equal(1, l_Frame[11]);
        }

        /// <summary>
        /// Two sensors. The first has channels 0 and 1 with alarm limits 5..30 and 20..70; the
        /// second has channel 0 with limits -10..60. The limits asserted below come from these
        /// ALARM elements.
        /// </summary>
        private const string c_SensorFile =
            "<WELVETOR_RF1_MODULE>" +
            "<RF1_MODUL SerienNummer=\"305419896\" Kanahlzahl=\"2\">" +
            "<KANAL Nummer=\"0\"><MEASURE Min=\"-40\" Max=\"125\" Einheit=\"1\" Messart=\"1\"></MEASURE>" +
            "<DISPLAY Min=\"-40\" Max=\"125\" Einheit=\"1\" Messart=\"1\"></DISPLAY><ALARM Min=\"5\" Max=\"30\"></ALARM></KANAL>" +
            "<KANAL Nummer=\"1\"><MEASURE Min=\"0\" Max=\"100\" Einheit=\"10\" Messart=\"10\"></MEASURE>" +
            "<DISPLAY Min=\"0\" Max=\"100\" Einheit=\"10\" Messart=\"10\"></DISPLAY><ALARM Min=\"20\" Max=\"70\"></ALARM></KANAL>" +
            "</RF1_MODUL>" +
            "<RF1_MODUL SerienNummer=\"305419897\" Kanahlzahl=\"1\">" +
            "<KANAL Nummer=\"0\"><MEASURE Min=\"-40\" Max=\"125\" Einheit=\"1\" Messart=\"1\"></MEASURE>" +
            "<DISPLAY Min=\"-40\" Max=\"125\" Einheit=\"1\" Messart=\"1\"></DISPLAY><ALARM Min=\"-10\" Max=\"60\"></ALARM></KANAL>" +
            "</RF1_MODUL>" +
            "</WELVETOR_RF1_MODULE>";

        // What Form1's found-module handler does with a 14-element report (Form1.Initialization.cs, case 14)
        private static void AddFoundModule(SidePanel param_Panel, object[] param_Report)
        {
            // Report elements are read by position. A report whose channel count is above 1
            // becomes a container module, and any other becomes a plain module with the same
            // arguments.
            string l_Port = "COM" + Convert.ToInt16(param_Report[0]);
            BusType l_Bus = param_Panel.GetBusType(l_Port);
            short l_Channels = Convert.ToInt16(param_Report[4]);
            if (l_Channels > 1)
                param_Panel.AddContainerModule(l_Port, l_Bus, Convert.ToInt32(param_Report[2]), Convert.ToInt16(param_Report[1]), Convert.ToInt16(param_Report[11]),
                                               l_Channels, Convert.ToBoolean(param_Report[5]), Convert.ToInt16(param_Report[7]), Convert.ToInt16(param_Report[6]));
            else
                param_Panel.AddModule(l_Port, l_Bus, Convert.ToInt32(param_Report[2]), Convert.ToInt16(param_Report[1]), Convert.ToInt16(param_Report[11]),
                                      l_Channels, Convert.ToBoolean(param_Report[5]), Convert.ToInt16(param_Report[7]), Convert.ToInt16(param_Report[6]));
        }

        /// <summary>
        /// As Form1.Initialization.cs does for a port flagged RF1: open, close, then Sysinit reports each sensor
        /// channel from the sensor file, and the navigation panel adds them under the port; the
        /// receiver is not here, so EBTransmit gives -22 and the translation behind it answers the
        /// limits from the file.
        /// </summary>
        [Fact]
        public void SensorsOfTheFileAreFoundAndTheirAlarmLimitsAnswered()
        {
            string l_Path = Path.Combine(Path.GetTempPath(), "RF1Tests_" + Guid.NewGuid().ToString("N") + ".XML");
            File.WriteAllText(l_Path, c_SensorFile);
            try
            {
                List<object[]> l_Reports = new List<object[]>();
                RF1 l_Driver = new RF1(l_Path);
                // Open and close succeed without a receiver. The found-module handler is attached
                // after that, and Sysinit returns 2, the number of sensors in the file.
                Assert.Equal(0, l_Driver.EBOpenCom(3, 4800, 8));
                Assert.Equal(0, l_Driver.EBCloseCom());
                l_Driver.evh_FoundModule += (sender, e) => l_Reports.Add((object[])sender);
                Assert.Equal(2, l_Driver.Sysinit());
                l_Driver.Dispose();

                // The three channels are reported with addresses 1 and 2 for the first sensor and
                // 11 for the second sensor's channel.
                Assert.Equal(new[] { 1, 2, 11 }, l_Reports.Select(r => Convert.ToInt32(r[1])));
                // Report 1 is the first sensor's second channel: port 3, address 2, its serial, a
                // channel element of -2, then alarm maximum 70.0 and minimum 20.0 from the file.
                // Because -2 is not above 1, AddFoundModule adds it as a plain module.
                Assert.Equal(new object[] { (short)3, 2, 305419896, "Welvetor RF1", -2, false, (short)10, (short)10, 2, 70.0, 20.0, 0, 0, 0 }, l_Reports[1]);
                using (Form l_Form = new Form())
                {
                    SidePanel l_Panel = new SidePanel();
                    l_Form.Controls.Add(l_Panel);
                    l_Form.Show();
                    l_Panel.AddComputer("00-11-22-33-44-55", "Messrechner", "127.0.0.1", "Labor", "Prüfer");
                    l_Panel.AddComPort("COM3");
                    // COM3 is flagged for the radio converter at 4800 baud, so GetBusType gives
                    // the radio bus type for each module added under it, as checked below.
                    l_Panel.Controls.OfType<SideNavigationPanel.EASYBUSNavigationPanel>().First().SaveCOMPortContextMenuSettings(false, false, false, true, 0, (short)Pegelwandler.Welvetor_RF1, "COM3", 4800);
                    foreach (object[] l_Report in l_Reports)
                        AddFoundModule(l_Panel, l_Report);
                    Assert.Equal(new[] { "305419896/1", "305419896/2", "305419897/11" },
                                 l_Panel.GetModuleTags("COM3").Select(t => t.ModuleProperties.IDNumber + "/" + t.ModuleProperties.Address));
                    Assert.True(l_Panel.GetModuleTags("COM3").All(t => t.ModuleProperties.BusType == BusType.RF1));
                }

                short l_Priority = 0;
                double l_Float = 0;
                int l_Integer = 0;
                l_Driver = new RF1(l_Path);
                l_Driver.EBOpenCom(3, 4800, 8);
                l_Driver.Sysinit();
                // With no receiver attached, the driver's transmit gives -22.
                Assert.Equal(-22, l_Driver.EBTransmit(11, EBTransmitFunktion.AlarmMinimum, ref l_Priority, ref l_Float, ref l_Integer));
                l_Driver.EBCloseCom();
                l_Driver.Dispose();

                EASYBusTranslation l_Translation = new EASYBusTranslation();
                l_Translation.VerzeichnisPfadUndDateiName = l_Path;
                l_Translation.EBSysinit(255);
                // The translation layer answers from the file: address 11 alarm minimum -10.0, and
                // address 2 alarm maximum 70.0.
                Assert.Equal(0, l_Translation.EBTransmit(11, EBTransmitFunktion.AlarmMinimum, ref l_Priority, ref l_Float, ref l_Integer));
                Assert.Equal(-10.0, l_Float);
                Assert.Equal(0, l_Translation.EBTransmit(2, EBTransmitFunktion.AlarmMaximum, ref l_Priority, ref l_Float, ref l_Integer));
                Assert.Equal(70.0, l_Float);
                // Address 22 belongs to no channel and returns -23.
                Assert.Equal(-23, l_Translation.EBTransmit(22, EBTransmitFunktion.AlarmMinimum, ref l_Priority, ref l_Float, ref l_Integer));
            }
            finally
            {
                File.Delete(l_Path);
            }
        }

        [Fact]
        public void ChannelWithoutAttributesIsSkippedAndSysinitEnds()
        {
            string l_Path = Path.Combine(Path.GetTempPath(), "RF1Tests_" + Guid.NewGuid().ToString("N") + ".XML");
            // An empty KANAL element with no attributes is inserted before channel 1. Sysinit runs
            // on a background thread joined with a 5 s limit, so a Sysinit that never ends fails
            // the test instead of blocking it.
            File.WriteAllText(l_Path, c_SensorFile.Replace("<KANAL Nummer=\"1\">", "<KANAL></KANAL><KANAL Nummer=\"1\">"));
            try
            {
                EASYBusTranslation l_Translation = new EASYBusTranslation();
                l_Translation.VerzeichnisPfadUndDateiName = l_Path;
                System.Threading.Thread l_Thread = new System.Threading.Thread(() => l_Translation.EBSysinit(255));
                l_Thread.IsBackground = true;
                l_Thread.Start();
                Assert.True(l_Thread.Join(5000));
                short l_Priority = 0;
                double l_Float = 0;
                int l_Integer = 0;
                // The remaining channels are still read, while reading the ID at address 5, which
                // no channel has, returns -47.
                Assert.Equal(0, l_Translation.EBTransmit(11, EBTransmitFunktion.AlarmMinimum, ref l_Priority, ref l_Float, ref l_Integer));
                Assert.Equal(-10.0, l_Float);
                Assert.Equal(-47, l_Translation.EBReadID(5));
            }
            finally
            {
                File.Delete(l_Path);
            }
        }
    }
}
