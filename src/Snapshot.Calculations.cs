/*
 * Turns a captured snapshot of voltage and current samples into the form's waveform chart and its
 * power, phasor, symmetrical-component and ripple readouts. FillChart hops to the UI thread,
 * clears the chart, then calls ComputePowerStuff, which calls ComputeChartShift first so that
 * m_VShift and m_CShift are set before any samples are read. FillChart then adds the voltage
 * series and the channel-10 series to group 0, and the current series to Y2, or to Y when no
 * voltage-side series exists. It sets axis ranges from the saved manual ranges or from padded auto
 * limits. ComputePowerStuff takes one cycle at 64 points per phase, computes RMS, crest factor,
 * kVA, kW, kvar and power factor, runs ComputeRipple over the full buffers, derives phasors
 * relative to phase A voltage, and ends with UpdatePowerDisplay.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Chart;

namespace AlveLix
{
    public partial class Snapshot : System.Windows.Forms.Form
    {
        /// <summary>
        /// Rebuilds every chart series from VoltVals and CurrVals within the current zoom window,
        /// recomputing the readouts on the way. It reads the zoom indices, the channel enable
        /// arrays, and the shifts that ComputePowerStuff sets. It counts voltage-side series in
        /// numseries and current series in numaxis; those two counts decide which axis the currents
        /// use, which range menus are active and which axes get a range.
        /// </summary>
        private void FillChart()
        {
            // With no voltage samples there is nothing to plot, and the chart keeps what it last
            // showed.
            if (VoltVals == null)
            {
                return;
            }

            // Chart controls may only be touched on the thread that created them, so a call from
            // another thread re-enters this method through Invoke and then returns. If the form is
            // disposed before the call runs, the exception is swallowed and nothing is drawn.
            if (c1Chart1.InvokeRequired)
            {
                var d = new FillChartCallback(FillChart);
                try
                {
                    Invoke(d, new object[] {});
                }
                catch (ObjectDisposedException)
                {
                }
                return;
            }

            // Redraw is held off until EndUpdate at the end of the method, so the chart repaints
            // once after all series and ranges are set.
            c1Chart1.BeginUpdate();
            ClearChart();

            // Must run before the loops below, because through ComputeChartShift it sets m_VShift
            // and m_CShift, the offsets at which samples are read.
            ComputePowerStuff();

            int numseries = 0;
            int Length;
            // float.MaxValue marks the unzoomed state, in which the window covers every captured
            // point; otherwise the zoom indices already stored are used as they are.
            if (ZoomEnd == float.MaxValue)
            {
                ZoomVStartIdx = 0;
                ZoomCStartIdx = 0;
                ZoomVEndIdx = VPtCt.Length;
                ZoomCEndIdx = CPtCt.Length;
            }

            // The number of points per voltage series; for example, a start index of 0 and an end
            // index of 512 give 512 points.
            Length = ZoomVEndIdx - ZoomVStartIdx;
            int cs = 0;
            // Largest absolute value over all voltage samples and the channel-10 series. The auto
            // range of the primary axis uses it symmetrically, as plus and minus 1.1 times this
            // value.
            float PeakVal = float.MinValue;

            // The first ten entries of ChanOrder give the display order of the voltage channels.
            // ChanOrder[x] is the real channel index, so the series colour follows display order,
            // not channel number.
            int chancnt = 10;
            // Stays true only when none of the ten voltage channels is enabled. In that case the
            // primary axis range comes from the channel-10 minimum and maximum instead of from
            // PeakVal.
            bool onlydc = true;

            for (int x = 0; x < chancnt; x++)
            {

                int i = ChanOrder[x];

                if (VChans[i])
                {
                    // X values come from VPtCt at the unshifted zoom index. Y values come from a
                    // rotated read position, so the plotted wave starts at the phase
                    // ComputeChartShift chose while the time axis stays unchanged.
                    var xdat = new float[Length];
                    var ydat = new float[Length];

                    int idx = ZoomVStartIdx;
                    // The shifted start wraps around the buffer length. With 512 samples, a start
                    // of 500 and a shift of 20 give 520 % 512 = 8, and the loop below wraps back
                    // to 0 when it reaches 512.
                    int shiftidx = (ZoomVStartIdx + m_VShift) % VoltVals[i].Length;
                    onlydc = false;
                    for (int y = 0; y < Length; y++)
                    {
                        xdat[y] = VPtCt[idx];
                        ydat[y] = VoltVals[i][shiftidx];

                        if (Math.Abs(VoltVals[i][shiftidx]) > PeakVal)
                            PeakVal = Math.Abs(VoltVals[i][shiftidx]);

                        idx++;
                        shiftidx++;
                        if (shiftidx == VoltVals[i].Length)
                            shiftidx = 0;
                    }

                    ChartDataSeries series = new ChartDataSeries();
                    var symStyle = new ChartSymbolStyle();
                    var lineStyle = new ChartLineStyle();

                    symStyle.Shape = SymbolShapeEnum.None;
                    series.SymbolStyle = symStyle;

                    // cs counts series across both axis groups, so every new series takes the next
                    // colour and wraps around SeriesColorTable when there are more series than
                    // colours.
                    lineStyle.Color = SeriesColorTable[cs % SeriesColorTable.Length];
                    lineStyle.Thickness = 2;
                    series.LineStyle = lineStyle;

                    // Channel labels are looked up by 1-based channel number.
                    series.Label = MainForm.GetVoltChanLabel(i + 1);
                    series.Display = SeriesDisplayEnum.Show;
                    series.X.CopyDataIn(xdat);
                    series.Y.CopyDataIn(ydat);
                    // Group 0 is drawn against the primary Y axis.
                    c1Chart1.ChartGroups.ChartGroupsCollection[0].ChartData.SeriesList.Add(series);
                    c1Chart1.ChartArea.AxisY.Text = "Volts";

                    ++cs;
                    ++numseries;
                }
            }

            MSG_SYS_CONFIG config = MainMenu.GetSysConfig();
            // DC neutral handling applies only when the configuration version is at least 40 and
            // the neutral current type is DC milliamps or DC microamps. It drives the "DC Current"
            // label and the neutral-only range on the current axis.
            bool dcneu = config.ver >= 40 && (config.neucurrtype == (int) CurrTypeEnum.DCMILLIAMPS ||
                                              config.neucurrtype == (int) CurrTypeEnum.DCMICROAMPS);

            // Current-side series use their own zoom indices and time base, CPtCt, because current
            // is sampled at a different rate from voltage.
            Length = ZoomCEndIdx - ZoomCStartIdx;
            // cps * cycles is the length at which the current read position wraps; for example, 64
            // samples per cycle over 10 cycles wraps at 640.
            int cps = GetCurrSamplesPerCycle();
            int cycles = MainForm.GetSnapshotCycles();
            float DCCurrMin = float.MaxValue;
            float DCCurrMax = float.MinValue;

            ////////////////////// DC Chart Data ////////////////////////////////////////
            /////////////////////////////////////////////////////////////////////////////
            if (VChans[10])
            {                
                // The eleventh VChans entry enables a series read from the GNDNEU row of CurrVals
                // on the current time base. It is plotted on group 0 with the volts axis title,
                // and its minimum and maximum feed the primary-axis range when it is the only
                // voltage-side series.
                var xdat = new float[Length];
                var ydat = new float[Length];

                int DCneuIdx = (int) NeutralCurrIdxEnum.GNDNEU;

                int idx = ZoomCStartIdx;
                // The same wrap-around rotation as for voltage, but modulo the current buffer
                // length and offset by m_CShift.
                int shiftidx = (ZoomCStartIdx + m_CShift) % (cps * cycles);
                for (int y = 0; y < Length; y++)
                {
                    xdat[y] = CPtCt[idx];
                    float currval = CurrVals[DCneuIdx][shiftidx];
                    ydat[y] = currval;
                    if (currval < DCCurrMin)
                        DCCurrMin = currval;

                    if (currval > DCCurrMax)
                        DCCurrMax = currval;

                    if (Math.Abs(currval) > PeakVal)
                        PeakVal = Math.Abs(currval);

                    idx++;
                    shiftidx++;
                    if (shiftidx == (cps * cycles))
                        shiftidx = 0;
                }

                var series = new ChartDataSeries();
                var symStyle = new ChartSymbolStyle();
                var lineStyle = new ChartLineStyle();

                symStyle.Shape = SymbolShapeEnum.None;
                series.SymbolStyle = symStyle;

                lineStyle.Color = SeriesColorTable[cs % SeriesColorTable.Length];
                lineStyle.Thickness = 2;
                series.LineStyle = lineStyle;

                series.Label = "DC Volts";
                series.Display = SeriesDisplayEnum.Show;
                series.X.CopyDataIn(xdat);
                series.Y.CopyDataIn(ydat);
                c1Chart1.ChartGroups.ChartGroupsCollection[0].ChartData.SeriesList.Add(series);
                c1Chart1.ChartArea.AxisY.Text = "Volts";
                ++cs;
                ++numseries;

            }
            
            // Currents go to the secondary group when at least one voltage-side series was added.
            // Otherwise they use the primary axis, so that no empty left axis is shown.
            int axisIdx = (int) AxisNumberEnum.Y2;
            int numaxis = 0;
            if (numseries == 0)
            {
                axisIdx = (int) AxisNumberEnum.Y;
            }

            Length = ZoomCEndIdx - ZoomCStartIdx;
            // Despite its name and its float.MinValue start, this ends up as the largest absolute
            // current value among the plotted channels. It sets the symmetric current-axis range.
            var minval = float.MinValue;

            // Stays true only while every plotted current sample comes from the DC neutral channel
            // with dcneu set. A single sample from any other enabled channel clears it.
            bool onlydcneu = true;
            float neumin = float.MaxValue;
            float neumax = float.MinValue;

            ///////////////////////// Amp Chart Data ////////////////////////////////
            /////////////////////////////////////////////////////////////////////////
            for (int x = 0; x < 6; x++)
            {
                // CChans picks which of the six current channels are drawn. A channel skipped at
                // GNDNEU because of the ground type adds no series and does not count in numaxis.
                if (CChans[x])
                {
                    // Temporary fix for incorrect GND DC Plug
                    if(x == (int)NeutralCurrIdxEnum.GNDNEU && config.gndcurrtype == 4)
                        continue;

                    var xdat = new float[Length];
                    var ydat = new float[Length];

                    int idx = ZoomCStartIdx;
                    int shiftidx = (ZoomCStartIdx + m_CShift) % (cps * cycles);
                    for (int y = 0; y < Length; y++)
                    {
                        xdat[y] = CPtCt[idx];
                        float currval = CurrVals[x][shiftidx];

                        // The sign is flipped for channels marked inverted before the value is
                        // stored and before it feeds the minimum, maximum and peak, so the ranges
                        // follow the polarity that is displayed.
                        if (CChanInv[x])
                            currval *= -1;

                        ydat[y] = currval;

                        if (dcneu && x == (int)NeutralCurrIdxEnum.DCNEU)
                        {
                            if (currval < neumin)
                                neumin = currval;

                            if (currval > neumax)
                                neumax = currval;
                        }
                        else
                        {
                            onlydcneu = false;
                        }

                        // Every plotted current channel contributes, including the DC neutral, so
                        // minval also covers the DC neutral samples.
                        if (Math.Abs(currval) > minval)
                            minval = Math.Abs(currval);

                        idx++;
                        shiftidx++;
                        if (shiftidx == (cps * cycles))
                            shiftidx = 0;

                    }

                    ChartDataSeries series = new ChartDataSeries();
                    var symStyle = new ChartSymbolStyle();
                    var lineStyle = new ChartLineStyle();

                    symStyle.Shape = SymbolShapeEnum.None;
                    // The symbol shape is None, so the symbol colour has no visible effect; the
                    // line colour matches it anyway.
                    symStyle.Color = SeriesColorTable[cs % SeriesColorTable.Length];
                    series.SymbolStyle = symStyle;

                    lineStyle.Color = SeriesColorTable[cs % SeriesColorTable.Length];
                    lineStyle.Thickness = 2;
                    series.LineStyle = lineStyle;

                    // When DC neutral handling is active, the DC neutral channel gets a fixed
                    // label instead of its configured channel label.
                    if (dcneu && x == (int)NeutralCurrIdxEnum.DCNEU)
                    {
                        series.Label = "DC Current";
                    }
                    else
                    {
                        series.Label = MainForm.GetCurrChanLabel(x + 1);
                    }

                    series.Display = SeriesDisplayEnum.Show;
                    series.X.CopyDataIn(xdat);
                    series.Y.CopyDataIn(ydat);
                    // axisIdx is Y2 or Y as chosen above, and the axis title is set on whichever
                    // axis the currents landed on.
                    c1Chart1.ChartGroups.ChartGroupsCollection[axisIdx].ChartData.SeriesList.Add(series);
                    if (axisIdx == (int) AxisNumberEnum.Y)
                        c1Chart1.ChartArea.AxisY.Text = "Amps";
                    else
                        c1Chart1.ChartArea.AxisY2.Text = "Amps";
                    ++numaxis;
                    ++cs;
                }
            }

            // The X axis spans from the first to the last voltage time in the window. The Max
            // guard skips the case where the end index is 0 and index -1 would be read.
            c1Chart1.ChartArea.AxisX.Min = VPtCt[ZoomVStartIdx];
            if (ZoomVEndIdx > 0)
                c1Chart1.ChartArea.AxisX.Max = VPtCt[ZoomVEndIdx - 1];

            // With both kinds of series, Y shows the volts choices and Y2 the amps choices. With
            // currents alone, the Y menu slot gets the saved Y2 range and the amps list, so the
            // user's amps setting moves with the currents onto the primary axis.
            if (numseries > 0)
            {
                m_YAxisRangeMenu.SetValues((int) AxisNumberEnum.Y, m_AxisRanges[(int) AxisNumberEnum.Y], m_VoltsRangeList);
                if (numaxis > 0)
                {
                    m_YAxisRangeMenu.SetY2Active(true);
                    m_YAxisRangeMenu.SetValues((int) AxisNumberEnum.Y2, m_AxisRanges[(int) AxisNumberEnum.Y2], m_AmpsRangeList);
                }
                else
                {
                    m_YAxisRangeMenu.SetY2Active(false);
                }
            }
            else
            {
                m_YAxisRangeMenu.SetY2Active(false);
                if (numaxis > 0)
                {
                    m_YAxisRangeMenu.SetValues((int)AxisNumberEnum.Y, m_AxisRanges[(int)AxisNumberEnum.Y2], m_AmpsRangeList);
                }
            }

            // The primary axis is ranged only when voltage-side series exist. When GetRangeValues
            // turns the saved manual choice down, the auto range below is used instead.
            if (numseries > 0)
            {
                bool useauto = false;

                // A manual range is used only when GetRangeValues reports success. Otherwise
                // useauto falls through to the auto range below.
                if (!m_AxisRanges[(int) AxisNumberEnum.Y].auto)
                {
                    float min = float.MaxValue;
                    float max = float.MinValue;
                    bool usedc = false;
                    // The channel-10 series on its own is ranged from its actual minimum and
                    // maximum; otherwise the limits are plus and minus the shared peak.
                    if (onlydc && VChans[10])
                    {
                        usedc = YAxisRangeMenu.GetRangeValues(m_AxisRanges[(int) AxisNumberEnum.Y], DCCurrMin, DCCurrMax, ref min, ref max);
                    }
                    else
                    {
                        usedc = YAxisRangeMenu.GetRangeValues(m_AxisRanges[(int) AxisNumberEnum.Y], -PeakVal, PeakVal, ref min, ref max);
                    }

                    if (usedc)
                    {
                        c1Chart1.ChartArea.AxisY.SetMinMax(min, max);
                    }
                    else
                    {
                        useauto = true;
                    }
                }

                // The DC-only auto range pads each end by 10 % of its own magnitude: a minimum of
                // 100 and a maximum of 120 give 90 to 132. The mixed case is symmetric: a peak of
                // 170 gives -187 to 187.
                if (m_AxisRanges[(int) AxisNumberEnum.Y].auto || useauto)
                {
                    if (onlydc && VChans[10])
                    {
                        c1Chart1.ChartArea.AxisY.SetMinMax(DCCurrMin - Math.Abs(DCCurrMin * 0.10f), DCCurrMax + Math.Abs(DCCurrMax * 0.10f));
                    }
                    else
                    {
                        c1Chart1.ChartArea.AxisY.SetMinMax(-(PeakVal * 1.10f), PeakVal * 1.10f);
                    }
                }
            }

            // The current range goes on Y2 when voltage series exist and on Y otherwise, matching
            // where the current series were added.
            if (numaxis > 0)
            {
                bool useauto = false;

                if (!m_AxisRanges[(int) AxisNumberEnum.Y2].auto)
                {
                    float min = float.MaxValue;
                    float max = float.MinValue;
                    bool usedc = false;
                    // The neutral-only range applies only when every plotted current sample was DC
                    // neutral, the DC neutral channel is enabled, and DC neutral handling is on.
                    if (onlydcneu && CChans[(int)NeutralCurrIdxEnum.DCNEU] && dcneu)
                    {
                        usedc = YAxisRangeMenu.GetRangeValues(m_AxisRanges[(int) AxisNumberEnum.Y2], neumin, neumax, ref min, ref max);
                    }
                    else
                    {
                        usedc = YAxisRangeMenu.GetRangeValues(m_AxisRanges[(int)AxisNumberEnum.Y2], -minval, minval, ref min, ref max);
                    }

                    if (usedc)
                    {
                        if (numseries > 0)
                        {
                            c1Chart1.ChartArea.AxisY2.SetMinMax(min, max);
                        }
                        else
                        {
                            c1Chart1.ChartArea.AxisY.SetMinMax(min, max);
                        }
                    }
                    else
                    {
                        useauto = true;
                    }
                }

                if (m_AxisRanges[(int) AxisNumberEnum.Y2].auto || useauto)
                {
                    if (onlydcneu && CChans[(int)NeutralCurrIdxEnum.DCNEU] && dcneu)
                    {
                        // The span is held to at least 2 before 10 % padding is added. For
                        // example, neumin 5 and neumax 5.5 give a span of 0.5, raised to 2, so the
                        // range is 4.8 to 5.7.
                        float diff = neumax - neumin;
                        if (diff < 2.0f)
                            diff = 2.0f;
                        float minValue = neumin - Math.Abs(diff * 0.10f);
                        float maxValue = neumax + Math.Abs(diff * 0.10f);
                        if (numseries > 0)
                        {
                            c1Chart1.ChartArea.AxisY2.SetMinMax(minValue, maxValue);
                        }
                        else
                        {
                            c1Chart1.ChartArea.AxisY.SetMinMax(minValue, maxValue);
                        }
                    }
                    else
                    {
                        // A peak below 2 becomes a fixed range of -2 to 2 unless the GNDNEU
                        // channel is enabled. Otherwise the peak is scaled by 1.1, so 10 gives -11
                        // to 11 and, with GNDNEU on, 0.5 gives -0.55 to 0.55.
                        float maxValue = minval;
                        if (maxValue < 2.0f && !CChans[(int)NeutralCurrIdxEnum.GNDNEU])
                            maxValue = 2.0f;
                        else
                            maxValue *= 1.10f;

                        if (numseries > 0)
                        {
                            c1Chart1.ChartArea.AxisY2.SetMinMax(-maxValue, maxValue);
                        }
                        else
                        {
                            c1Chart1.ChartArea.AxisY.SetMinMax(-maxValue, maxValue);
                        }
                    }
                }
            }

            // The snapshot time is shown in the current culture's month abbreviation with a
            // two-digit year.
            labDateTime.Visible = true;
            labDateTime.Text = m_dt.ToString("MMM dd, yy HH:mm:ss");
            // Closes the BeginUpdate from the top, forces a repaint now, and then lets DrawForm
            // refresh the rest of the form.
            c1Chart1.EndUpdate();
            c1Chart1.Update();
            DrawForm();
        }

        #region Compute Signal Functions
        /// <summary>
        /// Returns in radians the fundamental phase of dat2 minus that of dat1. Each input is
        /// transformed with a zero imaginary part, and bin 1 is taken as the fundamental, so sz
        /// should span one cycle and be at least 2. A difference outside plus or minus pi is
        /// wrapped by one turn: phase 1 at 170 degrees and phase 2 at -170 degrees give -340
        /// degrees, which becomes +20 degrees.
        /// </summary>
        public static float ComputePhaseAngle2(float[] dat1, float[] dat2, int sz)
        {
            var imag = new float[sz];
            float[] Yrealt, Yimagt;

            Harmonics.FourierTransform((uint)sz, dat1, imag, out Yrealt, out Yimagt, false);

            float phasor1angle = 0f;
            phasor1angle = (float)Math.Atan2(Yimagt[1], Yrealt[1]);

            Harmonics.FourierTransform((uint)sz, dat2, imag, out Yrealt, out Yimagt, false);
            float phasor2angle = (float)Math.Atan2(Yimagt[1], Yrealt[1]);

            float angle = phasor2angle - phasor1angle;

            if (Math.Abs(angle) > Math.PI)
            {
                if (angle > 0.0d)
                    angle -= (float)(2.0d * Math.PI);
                else
                    angle += (float)(2.0d * Math.PI);
            }

            return angle;
        }

        /// <summary>
        /// Converts radians to degrees; pi gives 180.
        /// </summary>
        public static float RAD2DEG(float val)
        {
            return val * 180.0f / (float) Math.PI;
        }

        /// <summary>
        /// Root of the mean of the squares. An empty array divides 0 by 0 and returns NaN.
        /// </summary>
        public static float CalcRMS(float[] vals)
        {
            float sumsqr = 0;

            for (int i = 0; i < vals.Length; i++)
            {
                sumsqr += (float) vals[i] * vals[i];
            }
            return (float) Math.Sqrt(sumsqr / vals.Length);
        }

        /// <summary>
        /// Same RMS, also giving the largest absolute sample through peak, which is reset to 0
        /// first. For {3, -4}, the RMS is sqrt(12.5), about 3.54, and peak is 4.
        /// </summary>
        public static float CalcRMS(float[] vals, ref float peak)
        {
            float sumsqr = 0;
            peak = 0;

            for (int i = 0; i < vals.Length; i++)
            {
                sumsqr += (float) vals[i] * vals[i];
                if (Math.Abs(vals[i]) > peak)
                    peak = Math.Abs(vals[i]);
            }
            return (float) Math.Sqrt(sumsqr / vals.Length);
        }

        /// <summary>
        /// Apparent power as the product of the voltage RMS and the current RMS. ComputePowerStuff
        /// calls the scalar overload with RMS values it already has.
        /// </summary>
        public static float CalcApparentPower(float[] vvals, float[] cvals)
        {
            return CalcApparentPower(CalcRMS(vvals), CalcRMS(cvals));
        }

        public static float CalcApparentPower(float vval, float cval)
        {
            return vval * cval;
        }

        /// <summary>
        /// Real power as the mean of the sample-by-sample products. It runs over the length of
        /// cvals, so vvals must be at least that long. Two in-phase sines of amplitude 1 give 0.5.
        /// </summary>
        public static float CalcRealPower(float[] vvals, float[] cvals)
        {
            float rtval = 0;
            for(int i = 0; i < cvals.Length; ++i)
            {
                rtval += vvals[i] * cvals[i];
            }

            return rtval / cvals.Length;
        }

        /// <summary>
        /// Reactive power as sqrt(S² - P²). The result is clamped to 0 when rounding makes P larger
        /// than S. For example, S = 5 and P = 4 give 3.
        /// </summary>
        public static float CalcReactivePower(float apparentpower, float realpower)
        {
            float val = (apparentpower * apparentpower) - (realpower * realpower);

            if(val < 0)
                return 0.0f;

            return (float) Math.Sqrt(val);
        }

        /// <summary>
        /// Works out apparent power, real power and phase angle from the raw samples and combines
        /// them as in the scalar overload.
        /// </summary>
        public static float CalcTruePowerFactor(float[] vvals, float[] cvals)
        {
            float viangle = CalcVIAngle(vvals, cvals, vvals.Length);
            return CalcTruePowerFactor(CalcApparentPower(vvals, cvals), CalcRealPower(vvals, cvals), viangle);
        }

        /// <summary>
        /// The magnitude of P / S, carrying the sign of the V-I angle, with a zero angle counted as
        /// positive. It returns 1 when S is not positive or the angle is NaN or infinite. For
        /// example, P = 4, S = 5 and an angle of -30 degrees give -0.8.
        /// </summary>
        public static float CalcTruePowerFactor(float apppower, float realpower, float viangle)
        {
            if(apppower > 0 && !float.IsNaN(viangle) && !float.IsInfinity(viangle))
            {
                float vsign = Math.Sign(viangle);
                if (vsign == 0)
                    vsign = 1;
                return Math.Abs(realpower / apppower) * vsign;
            }

            return 1.0f;
        }

        /// <summary>
        /// The result in radians is the current fundamental's angle minus the voltage's, wrapped
        /// into plus or minus pi; sz must not exceed either array's length.
        /// </summary>
        public static float CalcVIAngle(float[] vvals, float[] cvals, int sz)
        {
            // In this case, just use the same function as for computing symmetrical component
            // angles.
            return ComputePhaseAngle2(vvals, cvals, sz);
        }
        #endregion

        #region Fill Displayable Data
        /// <summary>
        /// Sets the rotation that makes the plotted waveforms start at a fixed phase of the given
        /// voltage's fundamental. vvals must hold at least sz samples covering one cycle. The bin-1
        /// magnitude, divided by sz / 2 and by sqrt(2), is compared against 40. At or below 40,
        /// both shifts are 0 and the chart is unrotated.
        /// </summary>
        private void ComputeChartShift(float[] vvals, int sz)
        {
            var imag = new float[sz];
            float[] Yrealt, Yimagt;
            Harmonics.FourierTransform((uint) sz, vvals, imag, out Yrealt, out Yimagt, false);

            int fftmax = sz / 2;

            float rtof2 = (float)Math.Sqrt(2.0);
            
            float rmssum = (float)Math.Sqrt(Yrealt[1] * Yrealt[1] + Yimagt[1] * Yimagt[1]);
            float rmsval = rmssum / fftmax / rtof2;

            if (rmsval > 40.0f)
            {
                float vangle = (float) Math.Atan2(Yimagt[1], Yrealt[1]);

                float twopi = (float) (2.0 * Math.PI);
                // A fundamental angle of 0 gives 2.5 pi, which is 0.25 of a cycle after the modulo
                // below. With 64 current samples per cycle, m_CShift = 64 - 16 = 48; with 256
                // voltage samples per cycle, m_VShift = 48 * 4 = 192.
                float shiftangle = twopi - vangle + (float) Math.PI / 2.0f;

                if (shiftangle < 0.0f)
                    shiftangle += twopi;

                float fshiftangle = (shiftangle/twopi) % 1;

                int numvvals = GetVoltsSamplesPerCycle();
                int numcvals = GetCurrSamplesPerCycle();

                // The stored angle is the unreduced value, which can exceed two pi. The sample
                // shifts use only the fraction of a cycle.
                m_VShiftAngle = shiftangle;
                // A fraction of exactly 0 gives a shift of a full cycle, numcvals. The voltage
                // shift is derived from the current shift so that both start at the same instant.
                m_CShift = numcvals - (int)(fshiftangle * numcvals);
                m_VShift = (int)(((float)m_CShift * ((float)numvvals / (float)numcvals)));

            }
            else
            {
                m_VShift = 0;
                m_CShift = 0;
            }
        }

        /// <summary>
        /// Blanks the phase magnitude, angle, sequence component and imbalance boxes for both
        /// voltage and current.
        /// </summary>
        private void ClearSymmComp()
        {
            txtVAMag.Text = "";
            txtVAAngle.Text = "";
            txtVBMag.Text = "";
            txtVBAngle.Text = "";
            txtVCMag.Text = "";
            txtVCAngle.Text = "";
            txtV1Mag.Text = "";
            txtV1Angle.Text = "";
            txtV2Mag.Text = "";
            txtV2Angle.Text = "";
            txtV0Mag.Text = "";
            txtV0Angle.Text = "";
            txtVImbalance.Text = "";

            txtIAMag.Text = "";
            txtIAAngle.Text = "";
            txtIBMag.Text = "";
            txtIBAngle.Text = "";
            txtICMag.Text = "";
            txtICAngle.Text = "";
            txtI1Mag.Text = "";
            txtI1Angle.Text = "";
            txtI2Mag.Text = "";
            txtI2Angle.Text = "";
            txtI0Mag.Text = "";
            txtI0Angle.Text = "";
            txtIImbalance.Text = "";
        }

        /// <summary>
        /// Blanks the DC average, RMS and ripple boxes that ComputeRipple fills.
        /// </summary>
        private void ClearDC()
        {
            txtL1DCVAvg.Text = "";
            txtL1DCVRMS.Text = "";
            txtL1VRipple.Text = "";
            txtL2DCVAvg.Text = "";
            txtL2DCVRMS.Text = "";
            txtL2VRipple.Text = "";
            txtL3DCVAvg.Text = "";
            txtL3DCVRMS.Text = "";
            txtL3VRipple.Text = "";
            txtDCAAvg.Text = "";
            txtDCARMS.Text = "";
            txtL1ARipple.Text = "";
        }

        /// <summary>
        /// For each entry of ripplechans, averages the whole VoltVals row of that channel. A row
        /// that swings both below -5 and above 5 is taken as not DC: its RMS and ripple are left
        /// blank and only the average is shown. Otherwise the RMS about the mean and the ripple
        /// percentage are computed. The three line boxes read indexes 0 to 2, so those arrays need
        /// at least three entries.
        /// </summary>
        private void ComputeRipple()
        {
            int cnt;
            string lblAvg;
            string lblRMS;
            string lblVRip;

            // Voltage ripple
            for (int i = 0; i < displayripplevolts.Length; ++i)
            {
                displayripplevolts[i] = true;

                bool avgNeg = false;
                bool avgPos = false;

                int vidx = ripplechans[i];
                cnt = VoltVals[vidx].Length;

                float avg = 0;

                for (int j = 0; j < cnt; ++j)
                {
                    float v = VoltVals[vidx][j];

                    if (v < -5)
                        avgNeg = true;
                    else if (v > 5)
                        avgPos = true;

                    // Once both polarities have appeared, the flag is cleared for good, but the
                    // loop keeps running to finish the average.
                    if (avgNeg && avgPos && displayripplevolts[i])
                        displayripplevolts[i] = false;

                    avg += v;
                }

                // An empty sample row would make this 0 / 0, which is NaN.
                float realavg = (float)avg / cnt;

                rippledcvavg[i] = realavg;

                if (displayripplevolts[i])
                {
                    float rmssum = 0;
                    float diffsqr = 0;

                    for (int j = 0; j < cnt; ++j)
                    {
                        diffsqr = VoltVals[vidx][j] - realavg;
                        rmssum += (diffsqr * diffsqr);
                    }

                    rippledcvrms[i] = (float)Math.Sqrt(rmssum / cnt);
                    // Ripple as a percentage of the DC level: an RMS of 2 about an average of 100
                    // gives 2.0. An average of exactly 0 gives infinity.
                    rippledcvperc[i] = rippledcvrms[i] / Math.Abs(rippledcvavg[i]) * 100;
                }

            }

            lblAvg = "";
            lblRMS = "";
            lblVRip = "";

            lblAvg = rippledcvavg[0].ToString("0.0");
            if (displayripplevolts[0])
            {
                lblRMS = rippledcvrms[0].ToString("0.0");
                lblVRip = rippledcvperc[0].ToString("0.0");
            }
            txtL1DCVAvg.Text = lblAvg;
            txtL1DCVRMS.Text = lblRMS;
            txtL1VRipple.Text = lblVRip;

            lblAvg = "";
            lblRMS = "";
            lblVRip = "";

            lblAvg = rippledcvavg[1].ToString("0.0");
            if (displayripplevolts[1])
            {
                lblRMS = rippledcvrms[1].ToString("0.0");
                lblVRip = rippledcvperc[1].ToString("0.0");
            }
            txtL2DCVAvg.Text = lblAvg;
            txtL2DCVRMS.Text = lblRMS;
            txtL2VRipple.Text = lblVRip;

            lblAvg = "";
            lblRMS = "";
            lblVRip = "";

            lblAvg = rippledcvavg[2].ToString("0.0");
            if (displayripplevolts[2])
            {
                lblRMS = rippledcvrms[2].ToString("0.0");
                lblVRip = rippledcvperc[2].ToString("0.0");
            }
            txtL3DCVAvg.Text = lblAvg;
            txtL3DCVRMS.Text = lblRMS;
            txtL3VRipple.Text = lblVRip;

            // Current ripple
            displayrippleamps = true;

            // The current sample count is the voltage buffer length divided by the integer ratio
            // of voltage to current samples per cycle. For example, 2560 / (256 / 64) = 640. A
            // ratio that truncates to 0 throws DivideByZeroException.
            cnt = VoltVals[0].Length
                / (GetVoltsSamplesPerCycle() / GetCurrSamplesPerCycle());
            float DCNeuSum = 0;
            for (int j = 0; j < cnt; ++j)
            {
                float currval = CurrVals[(int)NeutralCurrIdxEnum.DCNEU][j];
                DCNeuSum += currval;
            }

            // Only a DC neutral average above 2 in magnitude, with a DC milliamp or microamp
            // neutral type, turns the current RMS and ripple on. Otherwise those boxes stay blank
            // while the average is still shown.
            displayrippleamps = false;

            rippledcaavg = DCNeuSum / cnt;
            MSG_SYS_CONFIG config = MainMenu.GetSysConfig();

            if (Math.Abs(rippledcaavg) > 2.0f)
            {
                if (config.neucurrtype == (int)CurrTypeEnum.DCMILLIAMPS || config.neucurrtype == (int)CurrTypeEnum.DCMICROAMPS)
                {
                    displayrippleamps = true;
                    float rmssum = 0;
                    for (int j = 0; j < cnt; ++j)
                    {
                        float diffsqr = CurrVals[(int)NeutralCurrIdxEnum.DCNEU][j] - rippledcaavg;
                        rmssum += (diffsqr * diffsqr);
                    }

                    rippledcarms = (float)Math.Sqrt(rmssum / cnt);
                    rippledcaperc = rippledcarms / Math.Abs(rippledcaavg) * 100.0f;
                }
            }

            lblAvg = "";
            lblRMS = "";
            lblVRip = "";

            lblAvg = rippledcaavg.ToString("0.0");
            if (displayrippleamps)
            {
                lblRMS = rippledcarms.ToString("0.0");
                lblVRip = rippledcaperc.ToString("0.0");
            }
            txtDCAAvg.Text = lblAvg;
            txtDCARMS.Text = lblRMS;
            txtL1ARipple.Text = lblVRip;
        }

        /// <summary>
        /// Computes all per-phase readings from one cycle of samples, each phase taken at 64 points
        /// starting at the chart shift. It then fills the phasor and sequence boxes, with angles
        /// relative to the phase A voltage. Single-phase mode fills only index 0 of the per-phase
        /// arrays. The reads at m_VShift + i * skip do not wrap, so each buffer must hold at least
        /// the shift plus one cycle.
        /// </summary>
        private void ComputePowerStuff()
        {
            if (VoltVals == null)
            {
                return;
            }

            // The step between points is the samples per cycle divided by 64. For example, 256
            // samples per cycle read every 4th sample, which spans one cycle.
            const int numdisplaypts = 64;

            bool isSinglePhase = (m_PowerSource == MainMenu.PowerSourceType.SINGLE);
            bool isDelta       = (m_PowerSource == MainMenu.PowerSourceType.DELTA);

            // Fixes m_VShift and m_CShift from the phase-3 voltage row before any of the reads
            // below use them.
            ComputeChartShift(VoltVals[3], m_VoltsSamplesPerCycle);
            var disp_vvalues = new float[3][];
            var symm_vvalues = new float[3][];
            for (int i = 0; i < 3; ++i)
            {
                disp_vvalues[i] = new float[numdisplaypts];
                symm_vvalues[i] = new float[numdisplaypts];
            }

            var symm_cvalues = new float[3][];
            for (int i = 0; i < 3; ++i)
            {
                symm_cvalues[i] = new float[numdisplaypts];
            }

            int vsamplespercycle = GetVoltsSamplesPerCycle();
            int csamplespercycle = GetCurrSamplesPerCycle();

            int vsamplesskip = (vsamplespercycle / numdisplaypts);
            int csamplesskip = (csamplespercycle / numdisplaypts);

            var rmsTmp = new float[3];
            var crestfactTmp = new float[3];
            var peakTmp = new float[3];
            for (int i = 0; i < numdisplaypts; ++i)
            {
                // Single phase fills only the first voltage and current rows; the second and third
                // rows stay zero.
                if(isSinglePhase)
                {
                    float vval = VoltVals[0][m_VShift + i * vsamplesskip];
                    disp_vvalues[0][i] = vval;
                    symm_cvalues[0][i] = CurrVals[0][m_CShift + i * csamplesskip];
                    rmsTmp[0] += (vval * vval);
                    if (crestfactTmp[0] < Math.Abs(vval))
                        crestfactTmp[0] = Math.Abs(vval);

                    if (CChanInv[0])
                        symm_cvalues[0][i] *= -1;

                }
                else
                {
                    float tmp = 0;
                    // For delta, the mean of the three phase samples is taken off each one, so the
                    // displayed values sum to zero. For example, 100, -40 and -30 have a mean of
                    // 10 and become 90, -50 and -40. For wye, tmp stays 0.
                    if (isDelta)
                    {
                        tmp = (VoltVals[(int)ChanIdxEnum.V1][m_VShift + i * vsamplesskip] +
                                VoltVals[(int)ChanIdxEnum.V2][m_VShift + i * vsamplesskip] +
                                VoltVals[(int)ChanIdxEnum.V3][m_VShift + i * vsamplesskip]) / 3;

                    }

                    // Display the actual line - line voltages
                    disp_vvalues[0][i] = VoltVals[(int)ChanIdxEnum.V1][m_VShift + i * vsamplesskip] - tmp;
                    disp_vvalues[1][i] = VoltVals[(int)ChanIdxEnum.V2][m_VShift + i * vsamplesskip] - tmp;
                    disp_vvalues[2][i] = VoltVals[(int)ChanIdxEnum.V3][m_VShift + i * vsamplesskip] - tmp;

                    symm_cvalues[0][i] = CurrVals[(int)NeutralCurrIdxEnum.CURRRS][m_CShift + i * csamplesskip];
                    if (CChanInv[0])
                        symm_cvalues[0][i] *= -1;

                    symm_cvalues[1][i] = CurrVals[(int)NeutralCurrIdxEnum.CURRST][m_CShift + i * csamplesskip];
                    if (CChanInv[1])
                        symm_cvalues[1][i] *= -1;

                    symm_cvalues[2][i] = CurrVals[(int)NeutralCurrIdxEnum.CURRTR][m_CShift + i * csamplesskip];
                    if (CChanInv[2])
                        symm_cvalues[2][i] *= -1;

                    // m_SymmChans selects the phasor source: 0 takes the V1 to V3 rows; any other
                    // value takes the VRS, VST and VTR rows.
                    if (m_SymmChans == 0)
                    {
                        // We need the Delta Values
                        symm_vvalues[0][i] = VoltVals[(int)ChanIdxEnum.V1][m_VShift + i * vsamplesskip];
                        symm_vvalues[1][i] = VoltVals[(int)ChanIdxEnum.V2][m_VShift + i * vsamplesskip];
                        symm_vvalues[2][i] = VoltVals[(int)ChanIdxEnum.V3][m_VShift + i * vsamplesskip];
                    }
                    else
                    {
                        symm_vvalues[0][i] = VoltVals[(int)ChanIdxEnum.VRS][m_VShift + i * vsamplesskip];
                        symm_vvalues[1][i] = VoltVals[(int)ChanIdxEnum.VST][m_VShift + i * vsamplesskip];
                        symm_vvalues[2][i] = VoltVals[(int)ChanIdxEnum.VTR][m_VShift + i * vsamplesskip];
                    }

                    // Use the delta line - line voltage for the following calcs
                    if (isDelta)
                    {
                        // For delta, the crest-factor and RMS accumulators use the VRS, VST and
                        // VTR rows; for wye they use V1 to V3. These can differ from the values in
                        // disp_vvalues that later feed vrmsvals.
                        peakTmp[0] = VoltVals[(int)ChanIdxEnum.VRS][m_VShift + i * vsamplesskip];
                        peakTmp[1] = VoltVals[(int)ChanIdxEnum.VST][m_VShift + i * vsamplesskip];
                        peakTmp[2] = VoltVals[(int)ChanIdxEnum.VTR][m_VShift + i * vsamplesskip];
                    }
                    else
                    {
                        peakTmp[0] = VoltVals[(int)ChanIdxEnum.V1][m_VShift + i * vsamplesskip];
                        peakTmp[1] = VoltVals[(int)ChanIdxEnum.V2][m_VShift + i * vsamplesskip];
                        peakTmp[2] = VoltVals[(int)ChanIdxEnum.V3][m_VShift + i * vsamplesskip];
                    }

                    for (int j = 0; j < 3; ++j)
                    {
                        rmsTmp[j] += (peakTmp[j] * peakTmp[j]);
                        if (crestfactTmp[j] < Math.Abs(peakTmp[j]))
                            crestfactTmp[j] = Math.Abs(peakTmp[j]);
                    }
                }
            }

            int maxpwrsys = 3;
            if (isSinglePhase)
                maxpwrsys = 1;

            // The voltage crest factor is peak over RMS, left at 0 unless the RMS exceeds
            // CRESTF_RMSVMIN. For example, a peak of 170 over an RMS of 120 gives about 1.42.
            float vrms1 = (float) Math.Sqrt(rmsTmp[0] / numdisplaypts);
            cfvvals[0] = 0;
            if (vrms1 > CRESTF_RMSVMIN)
                cfvvals[0] = crestfactTmp[0] / vrms1;
            // In single phase, the boxes for the other two phases are blanked, and their crest
            // factors keep whatever values they held.
            if (isSinglePhase)
            {
                txtRMSV2.Text = "";
                txtRMSV3.Text = "";
            }
            else
            {
                vrms1 = (float) Math.Sqrt(rmsTmp[1] / numdisplaypts);
                cfvvals[1] = 0;
                if (vrms1 > CRESTF_RMSVMIN)
                    cfvvals[1] = crestfactTmp[1] / vrms1;
                vrms1 = (float) Math.Sqrt(rmsTmp[2] / numdisplaypts);
                cfvvals[2] = 0;
                if (vrms1 > CRESTF_RMSVMIN)
                    cfvvals[2] = crestfactTmp[2] / vrms1;
            }

            // peak1 is overwritten by each CalcRMS call, so after the current call it holds the
            // current peak. The current crest factor is set only when the current RMS exceeds 4.
            float peak1 = 0.0f;
            for (int i = 0; i < maxpwrsys; ++i)
            {
                vrmsvals[i] = CalcRMS(disp_vvalues[i], ref peak1);
                crmsvals[i] = CalcRMS(symm_cvalues[i], ref peak1);

                cfivals[i] = 0;
                if (crmsvals[i] > 4.0f)
                {
                    cfivals[i] = peak1 / crmsvals[i];
                }
            }
            
            // kVA and kW are the watt values divided by 1000, and the angle is in degrees. kvar
            // takes the sign of that angle. For example, 10 kVA and 8 kW at -36.9 degrees give -6
            // kvar and a power factor of -0.8.
            for (int i = 0; i < maxpwrsys; ++i)
            {
                kvavals[i] = CalcApparentPower(vrmsvals[i], crmsvals[i]) / 1000.0f;
                kwvals[i] = CalcRealPower(disp_vvalues[i], symm_cvalues[i]) / 1000.0f;
                vianglevals[i] = RAD2DEG(CalcVIAngle(disp_vvalues[i], symm_cvalues[i], disp_vvalues[i].Length));

                if (!float.IsNaN(vianglevals[i]))
                    kvarvals[i] = CalcReactivePower(kvavals[i], kwvals[i]) * Math.Sign(vianglevals[i]);
                else
                    kvarvals[i] = 0;
                pfvals[i] = CalcTruePowerFactor(kvavals[i], kwvals[i], vianglevals[i]);
            }

            // Ripple is worked out over the full capture buffers, not the 64-point cycle used
            // above.
            ComputeRipple();

            // Every displayed angle is taken relative to the phase A voltage phasor, so the VA
            // angle always shows 0 after normalising.
            var phasors = new SymVector[] {new SymVector(), new SymVector(), new SymVector()};

            ComputePhasor(symm_vvalues[0], ref phasors[0]);
            float phasorOffset = phasors[0].angle;
            txtVAMag.Text = phasors[0].mag.ToString("0.0");
            txtVAAngle.Text = NormalizeAngle(RAD2DEG(phasors[0].angle - phasorOffset)).ToString("0.0");

            ComputePhasor(symm_vvalues[1], ref phasors[1]);
            txtVBMag.Text = phasors[1].mag.ToString("0.0");
            txtVBAngle.Text = NormalizeAngle(RAD2DEG(phasors[1].angle - phasorOffset)).ToString("0.0");

            ComputePhasor(symm_vvalues[2], ref phasors[2]);
            txtVCMag.Text = phasors[2].mag.ToString("0.0");
            txtVCAngle.Text = NormalizeAngle(RAD2DEG(phasors[2].angle - phasorOffset)).ToString("0.0");

            var symmvoltoutput = new SymVector[] {new SymVector(), new SymVector(), new SymVector()};
            // The flag asks ComputeSymmComp for the non-standard mode whenever m_SymmCompMode is
            // anything other than STANDARD.
            ComputeSymmComp(phasors, (m_SymmCompMode != (int)SymmCompModeEnum.STANDARD), ref symmvoltoutput);

            txtV1Mag.Text = symmvoltoutput[(int) VSymmCompElementEnum.PosSeq].mag.ToString("0.0");
            txtV1Angle.Text =
                NormalizeAngle(RAD2DEG(symmvoltoutput[(int) VSymmCompElementEnum.PosSeq].angle - phasorOffset))
                    .ToString("0.0");
            txtV2Mag.Text = symmvoltoutput[(int) VSymmCompElementEnum.NegSeq].mag.ToString("0.0");
            txtV2Angle.Text =
                NormalizeAngle(RAD2DEG(symmvoltoutput[(int) VSymmCompElementEnum.NegSeq].angle - phasorOffset))
                    .ToString("0.0");
            txtV0Mag.Text = symmvoltoutput[(int) VSymmCompElementEnum.ZeroSeq].mag.ToString("0.0");
            txtV0Angle.Text =
                NormalizeAngle(RAD2DEG(symmvoltoutput[(int) VSymmCompElementEnum.ZeroSeq].angle - phasorOffset))
                    .ToString("0.0");

            // Imbalance is negative-sequence over positive-sequence magnitude, times 100. A value
            // above 1000, including the infinity from a zero positive sequence, is shown as
            // asterisks.
            float imbalance = (float)(symmvoltoutput[(int) VSymmCompElementEnum.NegSeq].mag /
                                    symmvoltoutput[(int) VSymmCompElementEnum.PosSeq].mag * 100.0);

            if (imbalance > 1000)
            {
                txtVImbalance.Text = "****.*";
            }
            else
            {
                txtVImbalance.Text = imbalance.ToString("0.000");
            }

            // Current angles reuse the voltage offset, so they read as angles from phase A voltage
            // rather than from phase A current.
            var curphasors = new SymVector[] {new SymVector(), new SymVector(), new SymVector()};
            ComputePhasor(symm_cvalues[0], ref curphasors[0]);
            txtIAMag.Text = curphasors[0].mag.ToString("0.0");
            txtIAAngle.Text = NormalizeAngle(RAD2DEG(curphasors[0].angle - phasorOffset)).ToString("0.0");

            ComputePhasor(symm_cvalues[1], ref curphasors[1]);
            txtIBMag.Text = curphasors[1].mag.ToString("0.0");
            txtIBAngle.Text = NormalizeAngle(RAD2DEG(curphasors[1].angle - phasorOffset)).ToString("0.0");

            ComputePhasor(symm_cvalues[2], ref curphasors[2]);
            txtICMag.Text = curphasors[2].mag.ToString("0.0");
            txtICAngle.Text = NormalizeAngle(RAD2DEG(curphasors[2].angle - phasorOffset)).ToString("0.0");

            var symmoutput = new SymVector[] {new SymVector(), new SymVector(), new SymVector()};
            ComputeSymmComp(curphasors, (m_SymmCompMode != (int)SymmCompModeEnum.STANDARD), ref symmoutput);

            txtI1Mag.Text = symmoutput[(int) VSymmCompElementEnum.PosSeq].mag.ToString("0.0");
            txtI1Angle.Text =
                NormalizeAngle(RAD2DEG(symmoutput[(int) VSymmCompElementEnum.PosSeq].angle - phasorOffset))
                    .ToString("0.0");
            txtI2Mag.Text = symmoutput[(int) VSymmCompElementEnum.NegSeq].mag.ToString("0.0");
            txtI2Angle.Text =
                NormalizeAngle(RAD2DEG(symmoutput[(int) VSymmCompElementEnum.NegSeq].angle - phasorOffset))
                    .ToString("0.0");
            txtI0Mag.Text = symmoutput[(int) VSymmCompElementEnum.ZeroSeq].mag.ToString("0.0");
            txtI0Angle.Text =
                NormalizeAngle(RAD2DEG(symmoutput[(int) VSymmCompElementEnum.ZeroSeq].angle - phasorOffset))
                    .ToString("0.0");

            // Current imbalance follows the same ratio and the same overflow display as voltage
            // imbalance.
            float imbalance2 = (float)(symmoutput[(int) VSymmCompElementEnum.NegSeq].mag /
                                    symmoutput[(int) VSymmCompElementEnum.PosSeq].mag * 100.0);

            if (imbalance2 > 1000)
            {
                txtIImbalance.Text = "****.*";
            }
            else
            {
                txtIImbalance.Text = imbalance2.ToString("0.000");
            }
            // Runs last, after every per-phase array above has been filled.
            UpdatePowerDisplay();
        }
        #endregion

        /// <summary>
        /// Delegates to the overload that takes a uint, passing 0u.
        /// </summary>
        public bool TakeSnapshot()
        {
            return TakeSnapshot(0u);
        }
    }
}
