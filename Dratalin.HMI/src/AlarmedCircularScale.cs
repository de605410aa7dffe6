/*
 * Draws a round dial gauge on an Android canvas, with optional low and high alarm bands, evenly
 * spaced minor and major ticks, and one text label per major tick. The constructor turns start and
 * stop clock positions into a start angle and a clockwise sweep, and the alarm, tick and label
 * steps all walk that sweep. Draw is the entry point. It sizes the dial from the given rectangle
 * and stores the centre, tick radius and face radius for the internal properties. It then paints
 * the face, followed by alarms, minor ticks, major ticks and labels, in that order. Every setting
 * is a plain stored field, so a change shows only on the next Draw.
 */
using System;
using System.Runtime.CompilerServices;
using Android.Graphics;

namespace Dratalin.HMI
{
    public class AlarmedCircularScale : CircularScale
    {
        private bool m_bLowAlarmEnable;
        private bool m_bHighAlarmEnable;
        /// <summary>
        /// The alarm values are compared with the scale's min and max only at draw time. A band is
        /// drawn only when its value lies strictly inside that range and the low value is below the
        /// high value.
        /// </summary>
        private double m_lowAlarmValue = 2.5;
        private double m_highAlarmValue = 7.5;
        private Color m_lowAlarmColor = Color.Blue;
        private Color m_highAlarmColor = Color.Red;
        /// <summary>
        /// Set by Draw to 0.75 of the tick radius, truncated to a whole number; for example, a tick
        /// radius of 75.5 gives 56.625, which is stored as 56.
        /// </summary>
        private float m_radius;
        private float m_tickRadius;
        private Color m_TickLabelColor = Color.Black;
        private Color m_majorTickColor = Color.Black;
        private Color m_minorTickColor = Color.Black;
        /// <summary>
        /// Draw updates this one PointF in place, and CenterPoint returns this same object rather
        /// than a new one.
        /// </summary>
        private PointF m_centerPoint = new PointF();
        /// <summary>
        /// When set, this image replaces both the background fill and the border line.
        /// </summary>
        private Bitmap m_MeterFaceImage;
        private Color m_MeterFaceTransparentColor = Color.White;
        private bool m_UseBackColorOnMeterFace = true;
        private MeterFaceBorder m_MeterFaceBorder = MeterFaceBorder.Line;
        private bool m_MajorTicksVisible = true;


        public AlarmedCircularScale()
        {
        }

        /// <summary>
        /// The value range, tick counts, label font and precision go to the base constructor;
        /// positions, colours and alarm settings are stored here before the angles are derived.
        /// </summary>
        public AlarmedCircularScale(decimal minValue, decimal maxValue, int majorTickCount, int minorTickCount, Typeface labelTypeface, float labelFontSize, int precision, int startPosition, int stopPosition, Color majorTickColor, Color minorTickColor, bool lowAlarmEnable, bool highAlarmEnable, double lowAlarmValue, double highAlarmValue, Color lowAlarmColor, Color highAlarmColor) : 
            base(minValue, maxValue, majorTickCount, minorTickCount, labelTypeface, labelFontSize, precision)
        {
            this.m_startPosition = startPosition;
            this.m_stopPosition = stopPosition;
            this.m_majorTickColor = majorTickColor;
            this.m_minorTickColor = minorTickColor;
            this.m_bLowAlarmEnable = lowAlarmEnable;
            this.m_bHighAlarmEnable = highAlarmEnable;
            this.m_lowAlarmValue = lowAlarmValue;
            this.m_highAlarmValue = highAlarmValue;
            this.m_lowAlarmColor = lowAlarmColor;
            this.m_highAlarmColor = highAlarmColor;
            // Each position is a clock hour of 30 degrees, shifted by -90, so position 3 maps to
            // angle 0 and position 0 maps to -90.
            this.m_minAngle = (30f * this.m_startPosition) - 90f;
            this.m_maxAngle = (30f * this.m_stopPosition) - 90f;
            // This is the clockwise sweep from the start position to the stop position. For
            // example, start 7 and stop 5 give min 120 and max 60, so the range is 360 - 60 = 300
            // degrees, and start 0 and stop 9 give min -90 and max 180, so it is 270. Equal
            // positions give a full 360.
            if (this.m_maxAngle > this.m_minAngle)
            {
                this.m_range = this.m_maxAngle - this.m_minAngle;
            }
            else
            {
                this.m_range = 360f - System.Math.Abs(this.m_minAngle - this.m_maxAngle);
            }
        }

        /// <summary>
        /// The setter only stores the count; the minor tick layout is recomputed from it on each
        /// Draw.
        /// </summary>
        public override int MinorTickCount
        {
            get
            {
                return this.m_minorTickCount;
            }
            set
            {
                this.m_minorTickCount = value;
            }
        }

        public bool LowAlarmEnable
        {
            get
            {
                return this.m_bLowAlarmEnable;
            }
            set
            {
                this.m_bLowAlarmEnable = value;
            }
        }

        public bool HighAlarmEnable
        {
            get
            {
                return this.m_bHighAlarmEnable;
            }
            set
            {
                this.m_bHighAlarmEnable = value;
            }
        }

        public double LowAlarmValue
        {
            get
            {
                return this.m_lowAlarmValue;
            }
            set
            {
                this.m_lowAlarmValue = value;
            }
        }

        public double HighAlarmValue
        {
            get
            {
                return this.m_highAlarmValue;
            }
            set
            {
                this.m_highAlarmValue = value;
            }
        }

        public Color LowAlarmColor
        {
            get
            {
                return this.m_lowAlarmColor;
            }
            set
            {
                this.m_lowAlarmColor = value;
            }
        }

        public Color HighAlarmColor
        {
            get
            {
                return this.m_highAlarmColor;
            }
            set
            {
                this.m_highAlarmColor = value;
            }
        }

        public Color MinorTickColor
        {
            get
            {
                return this.m_minorTickColor;
            }
            set
            {
                this.m_minorTickColor = value;
            }
        }

        public Color MajorTickColor
        {
            get
            {
                return this.m_majorTickColor;
            }
            set
            {
                this.m_majorTickColor = value;
            }
        }

        public Color TickLabelColor
        {
            get
            {
                return this.m_TickLabelColor;
            }
            set
            {
                this.m_TickLabelColor = value;
            }
        }

        /// <summary>
        /// CenterPoint, Radius and TickRadius report values from the most recent Draw; before the
        /// first Draw they hold the field defaults of zero.
        /// </summary>
        internal PointF CenterPoint
        {
            get
            {
                return this.m_centerPoint;
            }
        }

        internal float Radius
        {
            get
            {
                return this.m_radius;
            }
        }

        internal float TickRadius
        {
            get
            {
                return this.m_tickRadius;
            }
        }

        /// <summary>
        /// Gets and Sets the Meter Face image to be drawn
        /// </summary>
        internal Bitmap MeterFaceImage
        {
            get
            {
                return this.m_MeterFaceImage;
            }
            set
            {
                this.m_MeterFaceImage = value;
            }
        }

        internal Color MeterFaceTransparentColor
        {
            get
            {
                return this.m_MeterFaceTransparentColor;
            }
            set
            {
                this.m_MeterFaceTransparentColor = value;
            }
        }

        /// <summary>
        /// Read only when no face image is set.
        /// </summary>
        internal bool UseBackColorOnMeterFace
        {
            get
            {
                return this.m_UseBackColorOnMeterFace;
            }
            set
            {
                this.m_UseBackColorOnMeterFace = value;
            }
        }

        /// <summary>
        /// A border is drawn only when no face image is set and this value is Line.
        /// </summary>
        internal MeterFaceBorder MeterFaceBorder
        {
            get
            {
                return this.m_MeterFaceBorder;
            }
            set
            {
                this.m_MeterFaceBorder = value;
            }
        }

        /// <summary>
        /// Hiding the major ticks leaves their labels in place.
        /// </summary>
        internal bool MajorTicksVisible
        {
            get
            {
                return this.m_MajorTicksVisible;
            }
            set
            {
                this.m_MajorTicksVisible = value;
            }
        }

        /// <summary>
        /// Lengths scale with the width of rc: a 200-wide rectangle gives tickSize 20, so minor
        /// ticks are 10 long, major ticks 20 long and alarm bands 10 wide. The method always
        /// returns true.
        /// </summary>
        public bool Draw(Canvas Canvas, float radius, RectF rc, Color color, Color BackColor)
        {
            float maxLabelSize = this.GetMaxLabelSize(Canvas);
            RectF scaleRc = new RectF(rc);
            // Shrinking by the widest label's size leaves a margin around the dial for the labels.
            scaleRc = GraphicsHelper.InflateRect(scaleRc, -maxLabelSize, -maxLabelSize);
            // This uses the unshrunk rc, so tick length does not depend on label size.
            float tickSize = 0.1f * rc.Width();
            scaleRc = GraphicsHelper.InflateRect(scaleRc, -tickSize / 4f, -tickSize / 4f);
            this.m_tickRadius = scaleRc.Width() / 2f;
            this.m_radius = (int)(0.75 * this.m_tickRadius);
            this.m_centerPoint.X = scaleRc.Left + (scaleRc.Width() / 2f);
            this.m_centerPoint.Y = scaleRc.Top + (scaleRc.Height() / 2f);
            if (this.m_MeterFaceImage != null)
            {
                this.DrawMeterImage(Canvas, this.m_centerPoint);
            }
            else
            {
                if (this.m_UseBackColorOnMeterFace)
                {
                    GraphicsHelper.FillEllipse(Canvas, scaleRc, BackColor);
                }
                if (this.m_MeterFaceBorder == MeterFaceBorder.Line)
                {
                    GraphicsHelper.DrawEllipse(Canvas, scaleRc, color, 2f);
                }
            }
            // Alarms are drawn before the ticks so the ticks paint over them. The radius and width
            // given here place the band from 0.75 of the tick radius out to tickSize/2 beyond it,
            // which is the same ring the minor ticks use.
            this.DrawAlarms(Canvas, 0.75 * this.m_tickRadius + (tickSize / 2f), scaleRc, this.m_centerPoint, tickSize / 2f);
            if (this.m_minorTickCount > 0)
            {
                this.DrawMinorTicks(Canvas, this.m_tickRadius, scaleRc, this.m_centerPoint, tickSize / 2f);
            }
            if (this.m_MajorTicksVisible)
            {
                this.DrawMajorTicks(Canvas, this.m_tickRadius, scaleRc, this.m_centerPoint, tickSize);
            }
            RectF labelRc = new RectF(rc);
            labelRc = GraphicsHelper.InflateRect(labelRc, -maxLabelSize, -maxLabelSize);
            // Labels are placed at the caller's radius argument, not at the computed tick radius.
            this.DrawLabels(Canvas, radius, this.m_centerPoint, labelRc);
            return true;
        }

        protected void DrawMeterImage(Canvas Canvas, PointF Center)
        {
            // Bitmap sizes are integers, so the halving truncates; a 101-pixel-wide image is
            // offset by 50.
            float x = Center.X - (this.m_MeterFaceImage.Width / 2);
            float y = Center.Y - (this.m_MeterFaceImage.Height / 2);
            GraphicsHelper.DrawBitmap(Canvas, this.m_MeterFaceImage, x, y);
        }

        /// <summary>
        /// Each tick runs outward from 0.75 of radius for tickLength. The rc parameter plays no
        /// part in the geometry.
        /// </summary>
        protected void DrawMinorTicks(Canvas Canvas, float radius, RectF rc, PointF centerPoint, float tickLength)
        {
            float innerRadius = 0.75f * radius;
            // This count includes a tick at every major position. For example, 11 major ticks with
            // 4 minor ticks between each pair give 5 * 10 + 1 = 51 ticks.
            int tickCount = ((this.m_minorTickCount + 1) * (this.m_majorTickCount - 1)) + 1;
            float angle = this.m_minAngle;
            // With 51 ticks over a 300-degree range, the step is 300 / 50 = 6 degrees, so the
            // first and last ticks fall exactly on the start and stop angles.
            float angleStep = this.m_range / (tickCount - 1);
            for (int i = 0; i < tickCount; i++)
            {
                PointF innerPoint = this.CalculatePointOnScale(innerRadius, angle, centerPoint);
                PointF outerPoint = this.CalculatePointOnScale(innerRadius + tickLength, angle, centerPoint);
                GraphicsHelper.DrawLine(Canvas, innerPoint.X, innerPoint.Y, outerPoint.X, outerPoint.Y, this.m_minorTickColor, 1f);
                angle += angleStep;
            }
        }

        protected void DrawMajorTicks(Canvas Canvas, float radius, RectF rc, PointF centerPoint, float tickLength)
        {
            float innerRadius = 0.75f * radius;
            float angle = this.m_minAngle;
            // With 11 major ticks over 300 degrees, the step is 30 degrees, which matches every
            // fifth minor tick when there are 4 minor ticks per gap.
            float angleStep = this.m_range / (this.m_majorTickCount - 1);
            for (int i = 0; i < this.m_majorTickCount; i++)
            {
                PointF innerPoint = this.CalculatePointOnScale(innerRadius, angle, centerPoint);
                PointF outerPoint = this.CalculatePointOnScale(innerRadius + tickLength, angle, centerPoint);
                GraphicsHelper.DrawLine(Canvas, innerPoint.X, innerPoint.Y, outerPoint.X, outerPoint.Y, this.m_majorTickColor, 1f);
                angle += angleStep;
            }
        }

        protected override void DrawLabels(Canvas Canvas, float radius, PointF centerPoint, RectF rc)
        {
            if (this.m_defaultLabels.Count > 0)
            {
                float labelRadius = radius;
                RectF labelRect = new RectF();
                float angleStep = this.m_range / (this.m_majorTickCount - 1);
                float angle = this.m_minAngle;
                // All labels share the height of the largest label rectangle. Widths are measured
                // per label against 1.1 times the widest label.
                RectF stringRect = new RectF(this.GetMaxLabelRect(Canvas));
                float height = stringRect.Height();
                float maxLabelWidth = stringRect.Width() * 1.1f;
                for (int i = 0; (i < this.m_majorTickCount) && (i < this.m_defaultLabels.Count); i++)
                {
                    // One label per major tick, in order. While MaxValue is not above MinValue the
                    // old labels are kept, so there may be fewer labels than ticks.
                    TickLabel label = (TickLabel)this.m_defaultLabels[i];
                    string text = label.Label;
                    float labelWidth = GraphicsHelper.GetStringRect(Canvas, text, this.m_Typeface, this.m_FontSize, this.m_TickLabelColor).Width();
                    // A narrower label is pulled further toward the centre. For example, with a
                    // widest label of 40 (44 after scaling) and a label 20 wide, the centre sits
                    // at radius - 12; the widest label sits at radius - 2.
                    PointF labelCenter = this.CalculatePointOnScale(labelRadius - ((maxLabelWidth - labelWidth) / 2f), angle, centerPoint);
                    labelRect.Left = labelCenter.X - (labelWidth / 2f);
                    labelRect.Top = labelCenter.Y - (height / 2f);
                    labelRect.Right = labelRect.Left + labelWidth;
                    labelRect.Bottom = labelRect.Top + height;
                    GraphicsHelper.DrawStringCenter(Canvas, text, this.m_Typeface, this.m_FontSize, this.m_TickLabelColor, labelRect);
                    angle += angleStep;
                }
            }
        }

        protected virtual void DrawAlarms(Canvas Canvas, double radius, RectF rc, PointF centerPoint, float tickLength)
        {
            // The low band needs the low alarm enabled, a low value below the high value, and a
            // low value above the minimum.
            if ((this.m_bLowAlarmEnable && (this.m_lowAlarmValue < this.m_highAlarmValue)) && (this.m_lowAlarmValue > (double)this.m_minValue))
            {
                // The fraction of the value range is mapped onto the angle sweep. With min 0, max
                // 10, low 2.5 and a 300-degree range, the fraction is 0.25, so lowAngle is 75
                // degrees past the start.
                float lowFraction = (float)System.Math.Abs((this.m_lowAlarmValue - ((double)this.m_minValue)) / ((double)(this.m_maxValue - this.m_minValue)));
                float lowAngle = this.m_minAngle + (lowFraction * this.m_range);
                // The low band always begins at the start angle and sweeps to the alarm value.
                float lowSweepAngle = lowAngle - this.m_minAngle;
                if (lowSweepAngle < 0f)
                {
                    lowSweepAngle += 360f;
                }
                int lowMajorTicks = (int)(lowFraction * this.m_majorTickCount);
                int lowPoints = (int)System.Math.Max(System.Math.Max(11f, (100f * lowFraction)), (float)(lowMajorTicks * this.m_minorTickCount));
                FillArc(Canvas, this.m_lowAlarmColor, centerPoint, this.m_minAngle, lowSweepAngle, tickLength, radius, lowPoints);
            }
            // The high band also requires the high value to be above the low value, even when the
            // low alarm is disabled.
            if ((this.m_bHighAlarmEnable && (this.m_highAlarmValue > this.m_lowAlarmValue)) && (this.m_highAlarmValue < (double)this.m_maxValue))
            {
                // The high band runs from the alarm value to the stop angle. With min 0, max 10
                // and high 7.5, the fraction is 0.75, which is 225 degrees into a 300-degree
                // range.
                float highFraction = (float)System.Math.Abs((this.m_highAlarmValue - ((double)this.m_minValue)) / ((double)(this.m_maxValue - this.m_minValue)));
                float highAngle = this.m_minAngle + (highFraction * this.m_range);
                // When the sweep crosses the -90/270 seam, the difference goes negative. For
                // example, with start 7 and stop 5 the min angle is 120 and the max is 60;
                // highAngle is then 345 and 60 - 345 = -285, which becomes 75 after adding 360.
                float highSweepAngle = this.m_maxAngle - highAngle;
                if (highSweepAngle < 0f)
                {
                    highSweepAngle += 360f;
                }
                float highMajorTicks = (1f - highFraction) * this.m_majorTickCount;
                int highPoints = (int)System.Math.Max(System.Math.Max(11f, (100f * (1f - highFraction))), (highMajorTicks * this.m_minorTickCount));
                FillArc(Canvas, this.m_highAlarmColor, centerPoint, highAngle, highSweepAngle, tickLength, radius, highPoints);
            }
        }

        /// <summary>
        /// The stroke is centred at radius - width/2 and is width thick, so the band covers radius
        /// - width out to radius. From Draw, that is 0.75 of the tick radius out to tickSize/2
        /// beyond it.
        /// </summary>
        internal static void FillArc(Canvas Canvas, Color color, PointF center, double startAngle, double sweepAngle, double width, double radius, int points)
        {
            GraphicsHelper.DrawArc(Canvas, center, (float)startAngle, (float)sweepAngle, (float)(radius - (width / 2.0)), false, color, (float)width);
        }
    }
}
