/*
 * Tests the dr2Remote protocol end to end over an InstrumentLink. Each test triggers a remote
 * call, uses Expect to check the exact command sent and to reply as the instrument, then waits
 * with Next for the matching event and checks its code, text and the remote's state. Every Capture
 * subscribes before the call that raises the event, so none is missed. ReadNames scripts the
 * series-name listing that tests need before they can address a series by index.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using Xunit;
using static dynaROCK_MiniRemote.Tests.InstrumentLink;

namespace dynaROCK_MiniRemote.Tests
{
    public class RemoteTests
    {
        /// <summary>
        /// Each row gives the instrument's answer, the code the event must carry and whether remote
        /// mode results; "err=24" must map to ERR_REMOTE_DISABLED.
        /// </summary>
        [Theory]
        [InlineData("OK", VALDELIO_EnumDr2Err.ERR_OK, true)]
        [InlineData("err=24", VALDELIO_EnumDr2Err.ERR_REMOTE_DISABLED, false)]
        public void RemoteOnAnswerDecidesRemoteMode(string answer, VALDELIO_EnumDr2Err expected, bool inRemoteMode)
        {
            using (InstrumentLink link = new InstrumentLink())
            {
                var remoteOn = Capture(h => link.Remote.dr2RemoteOn += h);

                link.Remote.SetRemoteMode();
                link.Expect("REMOTE=1", answer);

                dr2EventArgs e = Next(remoteOn);
                Assert.Equal(expected, e.dr2ErrCode);
                Assert.Equal(inRemoteMode, link.Remote.Dr2IsInRemoteMode);
                // The error text is checked only for the refused case.
                if (!inRemoteMode)
                {
                    Assert.Equal("Remote mode is off in the instrument", e.dr2ErrText);
                }
            }
        }

        [Fact]
        public void SeriesNamesAreListedInOrderUntilEnd()
        {
            using (InstrumentLink link = new InstrumentLink())
            {
                var added = Capture(h => link.Remote.dr2AddGroupName += h);
                var all = Capture(h => link.Remote.dr2AllGroupName += h);

                // Two names give the commands START, NEXT and NEXT, and the END reply to a final
                // NEXT closes the list and raises dr2AllGroupName once.
                ReadNames(link, "Shaft", "Flange");

                Assert.Equal(VALDELIO_EnumDr2Err.ERR_OK, Next(all).dr2ErrCode);
                // dr2AddGroupName fires once per name in arrival order and carries the name in
                // dr2ErrText.
                Assert.Equal(new[] { "Shaft", "Flange" }, added.Select(e => e.dr2ErrText));
                Assert.Equal(new[] { "Shaft", "Flange" }, link.Remote.Dr2GroupNames.Cast<string>());

                // A second listing must replace the stored names, not append to them: the result
                // is Gear, Shaft rather than four names.
                ReadNames(link, "Gear", "Shaft");

                Assert.Equal(VALDELIO_EnumDr2Err.ERR_OK, Next(all).dr2ErrCode);
                Assert.Equal(new[] { "Gear", "Shaft" }, link.Remote.Dr2GroupNames.Cast<string>());
            }
        }

        [Fact]
        public void ActiveParametersAreReadAsFriendlyNames()
        {
            using (InstrumentLink link = new InstrumentLink())
            {
                var ready = Capture(h => link.Remote.dr2ReadMParamReady += h);
                // These are the raw answers for parameter indices 0 to 5. The asserts expect the
                // prefixes stripped and underscores turned into spaces, so
                // "Impact_Direction_45_degree" becomes "45 degree", while material, scale and
                // limits pass through unchanged.
                string[] answers = { "Probetype_Impact_DL", "Grey cast iron", "HB", "Impact_Direction_45_degree", "150", "300" };

                link.Remote.ReadActiveMParams();
                // Each answer goes out only after its command arrives, so the remote must read one
                // answer before sending the next query.
                for (int i = 0; i < answers.Length; i++)
                {
                    link.Expect("GET_MEASUREMENT_PARAMETER=" + i, answers[i]);
                }

                Assert.Equal(VALDELIO_EnumDr2Err.ERR_OK, Next(ready).dr2ErrCode);
                Assert.Equal("DL", link.Remote.MParam_Probetype);
                Assert.Equal("Grey cast iron", link.Remote.MParam_Material);
                Assert.Equal("HB", link.Remote.MParam_Scale);
                Assert.Equal("45 degree", link.Remote.MParam_Direction);
                Assert.Equal("150", link.Remote.MParam_LowerLimit);
                Assert.Equal("300", link.Remote.MParam_UpperLimit);
            }
        }

        [Fact]
        public void SeriesDownloadWritesCsv()
        {
            using (InstrumentLink link = new InstrumentLink())
            {
                var done = Capture(h => link.Remote.dr2GroupTransferOk += h);
                // ReadGroup addresses a series by its index in Dr2GroupNames, so the list is
                // filled first, and index 0 is "Shaft".
                ReadNames(link, "Shaft");

                link.Remote.ReadGroup(0, link.Folder);
                // Lines end with '\r'. Of this header, the expected file keeps the count, the
                // probe, the reduced material text, both limits and the scale, but not the "DIN
                // 50156" line.
                link.Expect("READ_CR_GROUP=Shaft", "OK\r2\rProbetype_Impact_D\rSteel and cast steel\r800\r200\rDIN 50156\rHV\r");
                link.Expect("READ_CR_GROUP_NEXTDATA", "512.3 Impact_Direction_90_degree 13 12 2026 10 15\r");
                // GRP_END after the last record ends the transfer without another NEXTDATA
                // request.
                link.Expect("READ_CR_GROUP_NEXTDATA", "508.9 Impact_Direction_0_degree 13 12 2026 10 16\rGRP_END");

                dr2EventArgs e = Next(done);
                Assert.Equal(VALDELIO_EnumDr2Err.ERR_OK, e.dr2ErrCode);
                Assert.Equal("Your group was loaded successfully", e.dr2ErrText);
                // Readings are written with the current culture's decimal separator, so under a
                // comma culture 512.3 becomes "512,3". Each record is written as value, direction
                // and the five numeric fields, joined by semicolons.
                string point = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                Assert.Equal(new[] { "2", "D", "Steel cast steel", "800", "200", "HV",
                        "512" + point + "3;90 degree;13;12;2026;10;15", "508" + point + "9;0 degree;13;12;2026;10;16" },
                    File.ReadAllLines(Path.Combine(link.Folder, "Shaft.csv")));
            }
        }

        [Fact]
        public void SeriesNameLeavingTheFolderIsRefused()
        {
            using (InstrumentLink link = new InstrumentLink())
            {
                // Joined to target, the name "../escaped" would point into its parent,
                // link.Folder.
                ReadNames(link, "../escaped");
                string target = Path.Combine(link.Folder, "target");
                Directory.CreateDirectory(target);

                // The refusal must come before any command goes out and before any file is
                // created, and the next two asserts check both.
                Assert.Throws<System.ArgumentException>(() => link.Remote.ReadGroup(0, target));
                Assert.True(link.NothingSent());
                Assert.False(File.Exists(Path.Combine(link.Folder, "escaped.csv")));
            }
        }

        [Fact]
        public void MeasurementStartsListsReadingsAndStops()
        {
            using (InstrumentLink link = new InstrumentLink())
            {
                var started = Capture(h => link.Remote.dr2MeasurementStarted += h);
                var values = Capture(h => link.Remote.dr2MeasurementValueAvailable += h);
                var stopped = Capture(h => link.Remote.dr2MeasurementStopped += h);

                link.Remote.StartMeasurement();
                // "err=28" must map to ERR_NO_PROBE_CONNECTED. A refused start leaves
                // IsMeasurementOn false, so the retry sends SINGLE=0 again.
                link.Expect("SINGLE=0", "err=28");
                dr2EventArgs refused = Next(started);
                Assert.Equal(VALDELIO_EnumDr2Err.ERR_NO_PROBE_CONNECTED, refused.dr2ErrCode);
                Assert.Equal("No probe connected", refused.dr2ErrText);
                Assert.False(link.Remote.IsMeasurementOn);

                link.Remote.StartMeasurement();
                link.Expect("SINGLE=0", "OK");
                Assert.Equal(VALDELIO_EnumDr2Err.ERR_OK, Next(started).dr2ErrCode);
                Assert.True(link.Remote.IsMeasurementOn);
                // While measuring, each unprompted line from the instrument raises one value event
                // carrying the reading text unchanged.
                foreach (string reading in new[] { "512.3", "498.7" })
                {
                    link.Send(reading);
                    dr2EventArgs value = Next(values);
                    Assert.Equal(VALDELIO_EnumDr2Err.ERR_OK, value.dr2ErrCode);
                    Assert.Equal(reading, value.dr2ErrText);
                }
                // Two readings in one write, the second ended by WriteLine's newline, must still
                // give two events in order.
                link.Send("501.0\n499.5");
                Assert.Equal(new[] { "501.0", "499.5" }, new[] { Next(values).dr2ErrText, Next(values).dr2ErrText });

                link.Remote.StopMeasurement();
                link.Expect("STOP_SINGLE", "OK");
                Assert.Equal(VALDELIO_EnumDr2Err.ERR_OK, Next(stopped).dr2ErrCode);
                Assert.False(link.Remote.IsMeasurementOn);
            }
        }

        [Fact]
        public void RemoteOffLeavesRemoteMode()
        {
            using (InstrumentLink link = new InstrumentLink())
            {
                var remoteOn = Capture(h => link.Remote.dr2RemoteOn += h);
                var remoteOff = Capture(h => link.Remote.dr2RemoteOff += h);
                link.Remote.SetRemoteMode();
                link.Expect("REMOTE=1", "OK");
                Next(remoteOn);

                // Form1's HandleRemoteOffEvent closes the port from inside this event.
                link.Remote.dr2RemoteOff += (sender, e) => link.Port.Disconnect();
                // The extra handler closes the port while the off event is being raised; the
                // remote must still report ERR_OK and leave remote mode.
                link.Remote.UnsetRemoteMode();
                link.Expect("REMOTE=0", "OK");

                Assert.Equal(VALDELIO_EnumDr2Err.ERR_OK, Next(remoteOff).dr2ErrCode);
                Assert.False(link.Remote.Dr2IsInRemoteMode);
            }
        }

        [Fact]
        public void MissingAnswerEndsInTimeout()
        {
            using (InstrumentLink link = new InstrumentLink())
            {
                var all = Capture(h => link.Remote.dr2AllGroupName += h);

                link.Remote.ReadAllGroupNames();
                // With a null answer the instrument stays silent, so the remote's own wait must
                // expire and raise the event with the timeout code within Next's 5 s.
                link.Expect("ALL_GROUPNAMES_START", null);

                dr2EventArgs e = Next(all);
                Assert.Equal(VALDELIO_EnumDr2Err.ERR_TIMEOUT_DR2ANSWER, e.dr2ErrCode);
                Assert.Equal("Timeout in waiting for answer from the instrument", e.dr2ErrText);
            }
        }

        /// <summary>
        /// Answers the START command with the first name, then each further name and finally END to
        /// a NEXT command each. At least one name is needed, or names[0] throws.
        /// </summary>
        private static void ReadNames(InstrumentLink link, params string[] names)
        {
            link.Remote.ReadAllGroupNames();
            link.Expect("ALL_GROUPNAMES_START", names[0]);
            foreach (string name in names.Skip(1).Concat(new[] { "END" }))
            {
                link.Expect("ALL_GROUPNAMES_NEXT", name);
            }
        }
    }
}
