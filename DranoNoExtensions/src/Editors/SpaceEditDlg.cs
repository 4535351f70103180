/*
 * Edits a copy of a Space in a modal WinForms dialog, offering only the coordinate systems, axis
 * counts and distance units whose bits are set in the ISpaceProperty metadata masks. The
 * constructor fills the choice boxes and fixes every numeric range. Reset then picks one of four
 * layouts: latitude and longitude with or without altitude, or Cartesian with two or three axes.
 * It copies the model into that layout. Change handlers write control values back into mSpace,
 * keeping each lower bound at or below its upper bound, and for LLA latitude and longitude also
 * inside the metadata limits. Every handler returns at once while mInitializing is set, and the
 * code that writes controls raises it around those writes.
 */
using DevComponents.DotNetBar;
using RenvoDor.Properties;
using RenvoDor.Properties.Value;
using System;
using System.Windows.Forms;

namespace DranoNo.Extensions.Editors
{
    /// <summary>
    /// The OK and Cancel buttons only set DialogResult and never touch mSpace, so every edit is
    /// already in mSpace whichever button closes the dialog.
    /// </summary>
    public class SpaceEditDlg : DevComponents.DotNetBar.Office2007Form
    {
        /// <summary>
        /// meta supplies the masks, limits and defaults, and space is only read, through the Space
        /// constructor. The order of steps matters: items must exist before SelectedItem is set,
        /// and each numeric range must be set before Reset writes values, because NumericUpDown
        /// starts with a 0 to 100 range.
        /// </summary>
        internal SpaceEditDlg(ISpaceProperty meta, Space space)
        {
            InitializeComponent();
            // Setting control values below raises their change events, and this flag makes every
            // handler ignore them until the form is filled. During InitializeComponent the
            // handlers already skip their work because mSpace is still null.
            mInitializing = true;

            mMeta = meta;
            // Edits go to a new Space built from the argument, and the caller reads the result
            // back through the Space property.
            mSpace = new Space(space);

            // Enum.GetValues returns the members sorted by value, so the list order follows the
            // enum values rather than the declaration order.
            foreach (SpaceCoordinates coord in Enum.GetValues(typeof(SpaceCoordinates)))
            {
                // Only enum members whose bit is set in the allowed mask are offered. A member
                // with value zero never passes the "> 0" test, so it is never listed.
                if ((meta.AllowedCoordinateSystems & coord) > 0)
                    cmbCoordSystem.Items.Add(coord);
            }
            // A boxed enum matches a listed item by value, so the stored system is selected when
            // it was listed; otherwise the freshly filled box keeps no selection. OnSetSpace
            // ignores this change because mInitializing is set.
            cmbCoordSystem.SelectedItem = mSpace.CoordinateSystem;

            foreach (SpaceAxes axes in Enum.GetValues(typeof(SpaceAxes)))
            {
                // Same mask filter as for the coordinate systems, applied to the axis counts.
                if ((meta.AllowedAxes & axes) > 0)
                    cmbAxes.Items.Add(axes);
            }
            cmbAxes.SelectedItem = mSpace.Axes;

            // The Cartesian limits set the fixed range of each numeric control once. The Z range
            // is also used for the altitude controls.
            Coordinate lowerLim = mMeta.LowerLimit(SpaceCoordinates.Cartesian, AxisId.X);
            Coordinate upperLim = mMeta.UpperLimit(SpaceCoordinates.Cartesian, AxisId.X);
            // The lower and upper control of each axis get identical ranges from the same two
            // limits, which the coordinate handlers rely on when they copy the upper value into
            // the lower control.
            InitBounds(lowerX, lowerLim.Position, upperLim.Position);
            InitBounds(upperX, lowerLim.Position, upperLim.Position);

            lowerLim = mMeta.LowerLimit(SpaceCoordinates.Cartesian, AxisId.Y);
            upperLim = mMeta.UpperLimit(SpaceCoordinates.Cartesian, AxisId.Y);
            InitBounds(lowerY, lowerLim.Position, upperLim.Position);
            InitBounds(upperY, lowerLim.Position, upperLim.Position);

            lowerLim = mMeta.LowerLimit(SpaceCoordinates.Cartesian, AxisId.Z);
            upperLim = mMeta.UpperLimit(SpaceCoordinates.Cartesian, AxisId.Z);
            InitBounds(lowerZ, lowerLim.Position, upperLim.Position);
            // The altitude controls share the Cartesian Z range.
            InitBounds(altLower, lowerLim.Position, upperLim.Position);
            InitBounds(upperZ, lowerLim.Position, upperLim.Position);
            InitBounds(altUpper, lowerLim.Position, upperLim.Position);

            // Each axis unit box is preselected from the lower bound only; the coordinate handlers
            // later store one unit for both bounds.
            FillUnitCombo(unitX, meta.AllowedUnits(AxisId.X), mSpace.LowerBoundX.Units);
            FillUnitCombo(unitY, meta.AllowedUnits(AxisId.Y), mSpace.LowerBoundY.Units);
            // Z bounds are null for a planar space, so metres are preselected in that case.
            FillUnitCombo(unitZ, meta.AllowedUnits(AxisId.Z), (mSpace.LowerBoundZ != null ? mSpace.LowerBoundZ.Units : DistanceUnits.Meters));
            // The altitude unit box offers the Z units, since altitude is stored in the Z bounds.
            FillUnitCombo(cmbAltUnits, meta.AllowedUnits(AxisId.Z), (mSpace.LowerBoundZ != null ? mSpace.LowerBoundZ.Units : DistanceUnits.Meters));

            // Reset fills the visible controls while the flag is set; clearing it here lets user
            // edits reach the handlers from now on.
            Reset();
            mInitializing = false;
        }

        /// <summary>
        /// Returns the same instance the handlers change, not a further copy.
        /// </summary>
        internal Space Space { get { return mSpace; } }

        /// <summary>
        /// Sets the fixed range of a numeric control. A double beyond the decimal range (about
        /// ±7.9e28), such as double.MaxValue or an infinity, makes the cast throw
        /// OverflowException. In that case the range is opened to the decimal extreme on that side,
        /// so a limit of 1e30 becomes decimal.MaxValue.
        /// </summary>
        private void InitBounds(NumericUpDown ctrl, double lower, double upper)
        {
            // Each side is tried on its own, so an overflow on one side still lets the other be
            // set. NumericUpDown raises Maximum to match a Minimum set above it, so with the
            // default maximum of 100 and a lower limit of 200, Maximum first becomes 200 and then
            // takes the upper limit.
            try
            {
                ctrl.Minimum = (decimal)lower;
            }
            catch (OverflowException)
            {
                ctrl.Minimum = decimal.MinValue;
            }
            try
            {
                ctrl.Maximum = (decimal)upper;
            }
            catch (OverflowException)
            {
                ctrl.Maximum = decimal.MaxValue;
            }
        }

        /// <summary>
        /// Lists the units whose bit is set in the allowed mask and preselects the given unit. If
        /// that unit is not listed, the selection stays empty, and the handlers then fall back to
        /// metres.
        /// </summary>
        private void FillUnitCombo(ComboBox cmb, DistanceUnits allowedUnits, DistanceUnits selUnit)
        {
            foreach (DistanceUnits units in Enum.GetValues(typeof(DistanceUnits)))
            {
                if ((allowedUnits & units) > 0)
                    cmb.Items.Add(units);
            }
            // Items are appended without clearing, so each box is filled once, as the constructor
            // does.
            cmb.SelectedItem = selUnit;
        }

        #region Accessors
        /// <summary>
        /// Shows the panel that matches the current coordinate system and axes and copies mSpace
        /// into its controls. The flag is raised here and cleared by the Display method that runs.
        /// </summary>
        private void Reset()
        {
            // Any axes value other than Three counts as planar, so LLA with it shows latitude and
            // longitude only. Each Display method clears the flag when it finishes.
            mInitializing = true;
            if (mSpace.CoordinateSystem == SpaceCoordinates.LLA &&
                 mSpace.Axes != SpaceAxes.Three)
            {
                DisplayLatLong();
            }
            else if (mSpace.CoordinateSystem == SpaceCoordinates.LLA &&
                     mSpace.Axes == SpaceAxes.Three)
            {
                DisplayLatLongAlt();
            }
            else if (mSpace.CoordinateSystem == SpaceCoordinates.Cartesian &&
                     mSpace.Axes != SpaceAxes.Three)
            {
                DisplayCartesian2D();
            }
            else if (mSpace.CoordinateSystem == SpaceCoordinates.Cartesian &&
                     mSpace.Axes == SpaceAxes.Three)
            {
                DisplayCartesian3D();
            }
        }

        /// <summary>
        /// Latitude and longitude use the LLA limits rather than the Cartesian ones. Each stored
        /// bound is pulled inside its limit for display: with a lower limit of -90 and a stored
        /// lower bound of -100, the control shows -90.
        /// </summary>
        private void DisplayLatLong()
        {
            // Panel1 holds the LLA group and Panel2 the Cartesian group, so this shows only the
            // LLA controls.
            splitContainer1.Panel2Collapsed = true;
            splitContainer1.Panel1Collapsed = false;
            // The altitude row is hidden because a planar LLA space keeps no Z bounds.
            lblAlt.Visible = false;
            altLower.Visible = false;
            cmbAltUnits.Visible = false;
            altUpper.Visible = false;

            Coordinate lowerLim = mMeta.LowerLimit(SpaceCoordinates.LLA, AxisId.X);
            Coordinate upperLim = mMeta.UpperLimit(SpaceCoordinates.LLA, AxisId.X);
            // In LLA the X bounds drive the latitude editors and the Y bounds drive the longitude
            // editors. These writes rely on Reset having raised mInitializing, since this method
            // does not raise it itself.
            latLower.Latitude = (decimal)Math.Max(lowerLim.Position, mSpace.LowerBoundX.Position);
            latUpper.Latitude = (decimal)Math.Min(upperLim.Position, mSpace.UpperBoundX.Position);

            lowerLim = mMeta.LowerLimit(SpaceCoordinates.LLA, AxisId.Y);
            upperLim = mMeta.UpperLimit(SpaceCoordinates.LLA, AxisId.Y);
            longLower.Longitude = (decimal)Math.Max(lowerLim.Position, mSpace.LowerBoundY.Position);
            longUpper.Longitude = (decimal)Math.Min(upperLim.Position, mSpace.UpperBoundY.Position);
            mInitializing = false;
        }

        private void DisplayLatLongAlt()
        {
            // The flag is raised here as well as in Reset, so the writes below never reach the
            // handlers.
            mInitializing = true;
            splitContainer1.Panel2Collapsed = true;
            splitContainer1.Panel1Collapsed = false;
            // Same layout as DisplayLatLong, with the altitude row shown.
            lblAlt.Visible = true;
            altLower.Visible = true;
            cmbAltUnits.Visible = true;
            altUpper.Visible = true;

            Coordinate lowerLim = mMeta.LowerLimit(SpaceCoordinates.LLA, AxisId.X);
            Coordinate upperLim = mMeta.UpperLimit(SpaceCoordinates.LLA, AxisId.X);
            latLower.Latitude = (decimal)Math.Max(lowerLim.Position, mSpace.LowerBoundX.Position);
            latUpper.Latitude = (decimal)Math.Min(upperLim.Position, mSpace.UpperBoundX.Position);

            lowerLim = mMeta.LowerLimit(SpaceCoordinates.LLA, AxisId.Y);
            upperLim = mMeta.UpperLimit(SpaceCoordinates.LLA, AxisId.Y);
            longLower.Longitude = (decimal)Math.Max(lowerLim.Position, mSpace.LowerBoundY.Position);
            longUpper.Longitude = (decimal)Math.Min(upperLim.Position, mSpace.UpperBoundY.Position);

            // LowerBoundZ and UpperBoundZ are null for a planar space, so each one is checked
            // before use.
            if (mSpace.LowerBoundZ != null)
            {
                try
                {
                    // Only the overflow of the cast is caught here. An out-of-range value falls
                    // back to the control minimum.
                    altLower.Value = Math.Max(altLower.Minimum, (decimal)mSpace.LowerBoundZ.Position);
                }
                catch (OverflowException)
                {
                    altLower.Value = altLower.Minimum;
                }
                // The altitude unit is taken from the lower Z bound; the upper bound's unit is not
                // read here.
                cmbAltUnits.SelectedItem = mSpace.LowerBoundZ.Units;
            }
            if (mSpace.UpperBoundZ != null)
            {
                try
                {
                    // The upper altitude is capped at the control maximum before it is assigned.
                    altUpper.Value = Math.Min(altUpper.Maximum, (decimal)mSpace.UpperBoundZ.Position);
                }
                catch (OverflowException)
                {
                    altUpper.Value = altUpper.Maximum;
                }
            }
            mInitializing = false;
        }

        private void DisplayCartesian2D()
        {
            mInitializing = true;
            // Shows only the Cartesian group and hides every control of the Z row, leaving X and
            // Y.
            splitContainer1.Panel2Collapsed = false;
            splitContainer1.Panel1Collapsed = true;
            labelZCoord.Visible = false;
            lowerZ.Visible = false;
            upperZ.Visible = false;
            unitZ.Visible = false;
            labelZLB.Visible = false;
            labelZUB.Visible = false;

            // Cartesian bounds are copied as stored, without clamping to the metadata limits. Only
            // the control range bounds them.
            FillNumericFields(lowerX, unitX, mSpace.LowerBoundX, decimal.MinValue);
            FillNumericFields(upperX, unitX, mSpace.UpperBoundX, decimal.MaxValue);
            FillNumericFields(lowerY, unitY, mSpace.LowerBoundY, decimal.MinValue);
            FillNumericFields(upperY, unitY, mSpace.UpperBoundY, decimal.MaxValue);
            mInitializing = false;
        }

        private void DisplayCartesian3D()
        {
            mInitializing = true;
            splitContainer1.Panel2Collapsed = false;
            splitContainer1.Panel1Collapsed = true;
            // Same as the 2D layout, with the Z row shown and filled.
            labelZCoord.Visible = true;
            lowerZ.Visible = true;
            upperZ.Visible = true;
            unitZ.Visible = true;
            labelZLB.Visible = true;
            labelZUB.Visible = true;

            FillNumericFields(lowerX, unitX, mSpace.LowerBoundX, decimal.MinValue);
            FillNumericFields(upperX, unitX, mSpace.UpperBoundX, decimal.MaxValue);
            FillNumericFields(lowerY, unitY, mSpace.LowerBoundY, decimal.MinValue);
            FillNumericFields(upperY, unitY, mSpace.UpperBoundY, decimal.MaxValue);
            // With null Z bounds these two calls do nothing, and the Z controls keep whatever
            // values they held before.
            FillNumericFields(lowerZ, unitZ, mSpace.LowerBoundZ, decimal.MinValue);
            FillNumericFields(upperZ, unitZ, mSpace.UpperBoundZ, decimal.MaxValue);
            mInitializing = false;
        }

        /// <summary>
        /// Nothing happens when coord is null, which is the case for Z in a planar space. Positions
        /// beyond the decimal range are compared as doubles before the cast, so they saturate to
        /// decimal.MinValue or decimal.MaxValue instead of throwing.
        /// </summary>
        private void FillNumericFields(NumericUpDown ctrl, System.Windows.Forms.ComboBox units, Coordinate coord, decimal overflow)
        {
            if (coord != null)
            {
                decimal value = 0.0M;
                // Example: a position of 1e30 is above (double)decimal.MaxValue, about 7.9e28, so
                // the control receives decimal.MaxValue.
                if (coord.Position >= (double)decimal.MaxValue)
                {
                    value = decimal.MaxValue;
                }
                else if (coord.Position <= (double)decimal.MinValue)
                {
                    value = decimal.MinValue;
                }
                else
                {
                    value = (decimal)coord.Position;
                }
                // ctrl.Value must lie between the control's Minimum and Maximum, which
                // NumericUpDown enforces by throwing ArgumentOutOfRangeException.
                ctrl.Value = value;
                // The unit is selected after the value. Both writes fire change events, which the
                // raised flag keeps the handlers from acting on.
                units.SelectedItem = coord.Units;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Both combo boxes share this handler. Bounds in one coordinate system mean nothing in the
        /// other, so a change of system replaces X and Y with the metadata defaults. A change of
        /// axes adds Z from the defaults or drops it to null. If both change at once, Z is set
        /// twice to the same result.
        /// </summary>
        private void OnSetSpace(object sender, EventArgs e)
        {
            if (!mInitializing && mSpace != null)
            {
                // The old values are captured before the combos are read, so a change of system
                // and a change of axes can be detected separately.
                SpaceCoordinates oldCoordSystem = mSpace.CoordinateSystem;
                SpaceAxes oldAxes = mSpace.Axes;
                mSpace.CoordinateSystem = (SpaceCoordinates)cmbCoordSystem.SelectedItem;
                mSpace.Axes = (SpaceAxes)cmbAxes.SelectedItem;

                // Z is reset here as well, so that a system change alone still leaves Z in the new
                // system.
                if (oldCoordSystem != mSpace.CoordinateSystem)
                {
                    // Example: switching from Cartesian to LLA replaces the X and Y bounds with
                    // the LLA LowerDefault and UpperDefault values. A new Coordinate is built from
                    // each default before it is stored.
                    mSpace.LowerBoundX = new Coordinate(mMeta.LowerDefault(mSpace.CoordinateSystem, AxisId.X));
                    mSpace.UpperBoundX = new Coordinate(mMeta.UpperDefault(mSpace.CoordinateSystem, AxisId.X));
                    mSpace.LowerBoundY = new Coordinate(mMeta.LowerDefault(mSpace.CoordinateSystem, AxisId.Y));
                    mSpace.UpperBoundY = new Coordinate(mMeta.UpperDefault(mSpace.CoordinateSystem, AxisId.Y));
                    if (mSpace.Axes != SpaceAxes.Three)
                    {
                        mSpace.LowerBoundZ = null;
                        mSpace.UpperBoundZ = null;
                    }
                    else
                    {
                        mSpace.LowerBoundZ = new Coordinate(mMeta.LowerDefault(mSpace.CoordinateSystem, AxisId.Z));
                        mSpace.UpperBoundZ = new Coordinate(mMeta.UpperDefault(mSpace.CoordinateSystem, AxisId.Z));
                    }
                }
                // Checked separately from the system change. For example, Cartesian with Three
                // axes changed to fewer axes sets both Z bounds to null, and Reset then hides the
                // Z row.
                if (oldAxes != mSpace.Axes)
                {
                    if (mSpace.Axes != SpaceAxes.Three)
                    {
                        mSpace.LowerBoundZ = null;
                        mSpace.UpperBoundZ = null;
                    }
                    else
                    {
                        mSpace.LowerBoundZ = new Coordinate(mMeta.LowerDefault(mSpace.CoordinateSystem, AxisId.Z));
                        mSpace.UpperBoundZ = new Coordinate(mMeta.UpperDefault(mSpace.CoordinateSystem, AxisId.Z));
                    }
                }

                // Reset runs after the model is updated so that the visible panel follows the new
                // combination.
                Reset();
            }
        }

        /// <summary>
        /// Both latitude editors share this handler. The value is nullable, and the double cast
        /// unwraps it.
        /// </summary>
        private void OnLatitudeChanged(object sender, EventArgs e)
        {
            if (!mInitializing && mSpace != null)
            {
                double lower = (double)(decimal)latLower.Latitude;
                double upper = (double)(decimal)latUpper.Latitude;

                Coordinate lowerLim = mMeta.LowerLimit(SpaceCoordinates.LLA, AxisId.X);
                Coordinate upperLim = mMeta.UpperLimit(SpaceCoordinates.LLA, AxisId.X);
                // Order is restored before clamping by moving the lower value down to the upper
                // one. For example, lower 40 and upper 30 become 30 and 30. Clamping to the LLA X
                // limits follows.
                if (lower > upper)
                {
                    lower = upper;
                }

                // Example: with LLA X limits of -90 and 90, a lower value of -100 and an upper
                // value of 95 become -90 and 90.
                lower = Math.Max(lowerLim.Position, lower);
                upper = Math.Min(upperLim.Position, upper);

                // The guard stops the Text writes below from re-entering this handler.
                mInitializing = true;
                // Positions are set on the existing Coordinate objects; units are left unchanged
                // for latitude and longitude.
                mSpace.LowerBoundX.Position = lower;
                mSpace.UpperBoundX.Position = upper;
                // An editor is rewritten only when its value was changed by the ordering or the
                // clamping.
                if ((double)(decimal)latLower.Latitude != lower)
                {
                    // The value is written back as text from lower.ToString(), which uses the
                    // current culture's number format.
                    latLower.Text = lower.ToString();
                }
                if ((double)(decimal)latUpper.Latitude != upper)
                {
                    latUpper.Text = upper.ToString();
                }
                mInitializing = false;
            }
        }

        /// <summary>
        /// Same rules as latitude, applied to the LLA Y limits and to the Y bounds.
        /// </summary>
        private void OnLongitudeChanged(object sender, EventArgs e)
        {
            if (!mInitializing && mSpace != null)
            {
                double lower = (double)(decimal)longLower.Longitude;
                double upper = (double)(decimal)longUpper.Longitude;

                Coordinate lowerLim = mMeta.LowerLimit(SpaceCoordinates.LLA, AxisId.Y);
                Coordinate upperLim = mMeta.UpperLimit(SpaceCoordinates.LLA, AxisId.Y);
                if (lower > upper)
                {
                    lower = upper;
                }

                lower = Math.Max(lowerLim.Position, lower);
                upper = Math.Min(upperLim.Position, upper);

                // Raised only after the new values are settled, around the writes to the model and
                // to the editors.
                mInitializing = true;
                mSpace.LowerBoundY.Position = lower;
                mSpace.UpperBoundY.Position = upper;
                if ((double)(decimal)longLower.Longitude != lower)
                {
                    longLower.Text = lower.ToString();
                }
                if ((double)(decimal)longUpper.Longitude != upper)
                {
                    longUpper.Text = upper.ToString();
                }
                mInitializing = false;
            }
        }

        /// <summary>
        /// Both altitude controls share this handler. The values are ordered first and then clamped
        /// to the LLA Z limits. The handler only runs while altitude is visible, when the Z bounds
        /// are not null.
        /// </summary>
        private void OnAltChanged(object sender, EventArgs e)
        {
            if (!mInitializing && mSpace != null)
            {
                // The altitude controls take their range from the Cartesian Z limits in the
                // constructor, but their values are clamped here to the LLA Z limits. Example:
                // with LLA Z limits of 0 and 1000, values -50 and 500 become 0 and 500.
                double lower = (double)altLower.Value;
                double upper = (double)altUpper.Value;

                if (lower > upper)
                {
                    lower = upper;
                }
                Coordinate lowerLim = mMeta.LowerLimit(SpaceCoordinates.LLA, AxisId.Z);
                Coordinate upperLim = mMeta.UpperLimit(SpaceCoordinates.LLA, AxisId.Z);
                lower = Math.Max(lowerLim.Position, lower);
                upper = Math.Min(upperLim.Position, upper);

                // With no unit selected, metres are used, and both Z bounds always get the same
                // unit.
                DistanceUnits units = (cmbAltUnits.SelectedIndex == -1) ? DistanceUnits.Meters :
                                                (DistanceUnits)cmbAltUnits.SelectedItem;
                mSpace.LowerBoundZ.Position = lower;
                mSpace.LowerBoundZ.Units = units;
                mSpace.UpperBoundZ.Position = upper;
                mSpace.UpperBoundZ.Units = units;

                mInitializing = true;
                // Each control is rewritten only if the ordering or the clamping moved its value.
                if ((double)altLower.Value != lower)
                {
                    altLower.Value = (decimal)lower;
                }
                if ((double)altUpper.Value != upper)
                {
                    altUpper.Value = (decimal)upper;
                }
                mInitializing = false;
            }
        }

        /// <summary>
        /// Only the unit changes here; the stored positions are not converted.
        /// </summary>
        private void OnAltUnitsChanged(object sender, EventArgs e)
        {
            if (!mInitializing && mSpace != null)
            {
                // SelectedIndex is -1 when nothing is selected, and metres are stored in that
                // case.
                if (cmbAltUnits.SelectedIndex != -1)
                {
                    mSpace.LowerBoundZ.Units = (DistanceUnits)cmbAltUnits.SelectedItem;
                }
                else
                {
                    mSpace.LowerBoundZ.Units = DistanceUnits.Meters;
                }
                // The upper bound copies the lower bound's unit, so both Z bounds stay in one
                // unit.
                mSpace.UpperBoundZ.Units = mSpace.LowerBoundZ.Units;
            }
        }

        /// <summary>
        /// Runs for either X value and for the X unit box. The two bounds always share one unit.
        /// When the lower value exceeds the upper one, the lower is pulled down to it. For example,
        /// lower 5 and upper 3 store 3 and 3.
        /// </summary>
        private void OnXCoordChanged(object sender, EventArgs e)
        {
            if (!mInitializing && mSpace != null)
            {
                double lower = (double)lowerX.Value;
                double upper = (double)upperX.Value;
                // The unit box shares this handler, so picking a unit also re-reads both values
                // and stores them with the new unit.
                DistanceUnits units = (unitX.SelectedIndex == -1) ? DistanceUnits.Meters : (DistanceUnits)unitX.SelectedItem;
                if (lower > upper)
                {
                    lower = upper;
                }

                mSpace.LowerBoundX.Position = lower;
                mSpace.LowerBoundX.Units = units;
                mSpace.UpperBoundX.Position = upper;
                mSpace.UpperBoundX.Units = units;

                mInitializing = true;
                // Only the lower control is written back, because the ordering never changes the
                // upper value.
                if ((double)lowerX.Value != lower)
                {
                    // upper came from upperX, whose range matches lowerX's range from the
                    // constructor, so this write stays inside lowerX's range.
                    lowerX.Value = (decimal)lower;
                }
                mInitializing = false;
            }
        }

        /// <summary>
        /// Same rules as X, applied to the Y bounds.
        /// </summary>
        private void OnYCoordChanged(object sender, EventArgs e)
        {
            if (!mInitializing && mSpace != null)
            {
                double lower = (double)lowerY.Value;
                double upper = (double)upperY.Value;
                DistanceUnits units = (unitY.SelectedIndex == -1) ? DistanceUnits.Meters : (DistanceUnits)unitY.SelectedItem;
                if (lower > upper)
                {
                    lower = upper;
                }

                // Both Y bounds take the unit from unitY, replacing whatever unit each held
                // before.
                mSpace.LowerBoundY.Position = lower;
                mSpace.LowerBoundY.Units = units;
                mSpace.UpperBoundY.Position = upper;
                mSpace.UpperBoundY.Units = units;

                mInitializing = true;
                if ((double)lowerY.Value != lower)
                {
                    lowerY.Value = (decimal)lower;
                }
                mInitializing = false;
            }
        }

        /// <summary>
        /// Same rules as X, applied to the Z bounds. The Z controls are visible only for a
        /// volumetric space, where the Z bounds are not null.
        /// </summary>
        private void OnZCoordChanged(object sender, EventArgs e)
        {
            if (!mInitializing && mSpace != null)
            {
                // Runs for lowerZ, upperZ and unitZ.
                double lower = (double)lowerZ.Value;
                double upper = (double)upperZ.Value;
                DistanceUnits units = (unitZ.SelectedIndex == -1) ? DistanceUnits.Meters : (DistanceUnits)unitZ.SelectedItem;
                if (lower > upper)
                {
                    lower = upper;
                }

                // These writes need non-null Z bounds. OnSetSpace builds them from the defaults
                // whenever the axes change to Three.
                mSpace.LowerBoundZ.Position = lower;
                mSpace.LowerBoundZ.Units = units;
                mSpace.UpperBoundZ.Position = upper;
                mSpace.UpperBoundZ.Units = units;

                mInitializing = true;
                if ((double)lowerZ.Value != lower)
                {
                    lowerZ.Value = (decimal)lower;
                }
                mInitializing = false;
            }
        }
        #endregion

        #region VS Generated Code

        /// <summary>
        /// Disposes the designer component container when disposing is true, then lets the base
        /// form release its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The top panel holds the two choice boxes, the split container holds
        /// the LLA group in Panel1 and the Cartesian group in Panel2, and the bottom panel holds OK
        /// and Cancel. Every value and selection event is wired to the handlers above, with each
        /// unit box sharing its axis handler, and Panel2 starts collapsed. Each latitude or
        /// longitude editor is set to show one part only. AcceptButton and CancelButton make Enter
        /// and Escape act as OK and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            panel1 = new System.Windows.Forms.Panel();
            cmbAxes = new System.Windows.Forms.ComboBox();
            label14 = new System.Windows.Forms.Label();
            cmbCoordSystem = new System.Windows.Forms.ComboBox();
            label6 = new System.Windows.Forms.Label();
            splitContainer1 = new System.Windows.Forms.SplitContainer();
            grpLLA = new System.Windows.Forms.GroupBox();
            cmbAltUnits = new System.Windows.Forms.ComboBox();
            altLower = new System.Windows.Forms.NumericUpDown();
            altUpper = new System.Windows.Forms.NumericUpDown();
            lblAlt = new System.Windows.Forms.Label();
            longUpper = new VisualHint.SmartFieldPackEditor.LatitudeLongitude.LatLongEditor();
            latUpper = new VisualHint.SmartFieldPackEditor.LatitudeLongitude.LatLongEditor();
            label4 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            longLower = new VisualHint.SmartFieldPackEditor.LatitudeLongitude.LatLongEditor();
            label2 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            latLower = new VisualHint.SmartFieldPackEditor.LatitudeLongitude.LatLongEditor();
            grpCartesian = new System.Windows.Forms.GroupBox();
            labelZLB = new System.Windows.Forms.Label();
            labelZUB = new System.Windows.Forms.Label();
            labelZCoord = new System.Windows.Forms.Label();
            lowerZ = new System.Windows.Forms.NumericUpDown();
            unitZ = new System.Windows.Forms.ComboBox();
            upperZ = new System.Windows.Forms.NumericUpDown();
            label13 = new System.Windows.Forms.Label();
            lowerY = new System.Windows.Forms.NumericUpDown();
            unitY = new System.Windows.Forms.ComboBox();
            upperY = new System.Windows.Forms.NumericUpDown();
            label12 = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            lowerX = new System.Windows.Forms.NumericUpDown();
            label8 = new System.Windows.Forms.Label();
            unitX = new System.Windows.Forms.ComboBox();
            upperX = new System.Windows.Forms.NumericUpDown();
            panel2 = new System.Windows.Forms.Panel();
            btnOK = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            panel1.SuspendLayout();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            grpLLA.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(altLower)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(altUpper)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(longUpper)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(latUpper)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(longLower)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(latLower)).BeginInit();
            grpCartesian.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(lowerZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(upperZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lowerY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(upperY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(lowerX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(upperX)).BeginInit();
            panel2.SuspendLayout();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add(cmbAxes);
            panel1.Controls.Add(label14);
            panel1.Controls.Add(cmbCoordSystem);
            panel1.Controls.Add(label6);
            panel1.Dock = System.Windows.Forms.DockStyle.Top;
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(496, 36);
            panel1.TabIndex = 0;
            // 
            // cmbAxes
            // 
            cmbAxes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbAxes.FormattingEnabled = true;
            cmbAxes.Location = new System.Drawing.Point(310, 9);
            cmbAxes.Name = "cmbAxes";
            cmbAxes.Size = new System.Drawing.Size(121, 21);
            cmbAxes.TabIndex = 1;
            cmbAxes.SelectedIndexChanged += new System.EventHandler(OnSetSpace);
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Location = new System.Drawing.Point(271, 12);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(33, 13);
            label14.TabIndex = 4;
            label14.Text = "Axes:";
            // 
            // cmbCoordSystem
            // 
            cmbCoordSystem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbCoordSystem.FormattingEnabled = true;
            cmbCoordSystem.Location = new System.Drawing.Point(118, 9);
            cmbCoordSystem.Name = "cmbCoordSystem";
            cmbCoordSystem.Size = new System.Drawing.Size(147, 21);
            cmbCoordSystem.TabIndex = 0;
            cmbCoordSystem.SelectedIndexChanged += new System.EventHandler(OnSetSpace);
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(14, 12);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(98, 13);
            label6.TabIndex = 2;
            label6.Text = "Coordinate System:";
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer1.IsSplitterFixed = true;
            splitContainer1.Location = new System.Drawing.Point(0, 36);
            splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.Controls.Add(grpLLA);
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Controls.Add(grpCartesian);
            splitContainer1.Panel2Collapsed = true;
            splitContainer1.Size = new System.Drawing.Size(496, 230);
            splitContainer1.SplitterDistance = 149;
            splitContainer1.TabIndex = 1;
            // 
            // grpLLA
            // 
            grpLLA.Controls.Add(cmbAltUnits);
            grpLLA.Controls.Add(altLower);
            grpLLA.Controls.Add(altUpper);
            grpLLA.Controls.Add(lblAlt);
            grpLLA.Controls.Add(longUpper);
            grpLLA.Controls.Add(latUpper);
            grpLLA.Controls.Add(label4);
            grpLLA.Controls.Add(label3);
            grpLLA.Controls.Add(longLower);
            grpLLA.Controls.Add(label2);
            grpLLA.Controls.Add(label1);
            grpLLA.Controls.Add(latLower);
            grpLLA.Location = new System.Drawing.Point(4, 4);
            grpLLA.Name = "grpLLA";
            grpLLA.Size = new System.Drawing.Size(482, 106);
            grpLLA.TabIndex = 0;
            grpLLA.TabStop = false;
            grpLLA.Text = "Settings";
            // 
            // cmbAltUnits
            // 
            cmbAltUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbAltUnits.FormattingEnabled = true;
            cmbAltUnits.Location = new System.Drawing.Point(372, 55);
            cmbAltUnits.Name = "cmbAltUnits";
            cmbAltUnits.Size = new System.Drawing.Size(100, 21);
            cmbAltUnits.TabIndex = 5;
            cmbAltUnits.SelectedIndexChanged += new System.EventHandler(OnAltUnitsChanged);
            // 
            // altLower
            // 
            altLower.DecimalPlaces = 2;
            altLower.Location = new System.Drawing.Point(296, 43);
            altLower.Name = "altLower";
            altLower.Size = new System.Drawing.Size(70, 20);
            altLower.TabIndex = 4;
            altLower.ValueChanged += new System.EventHandler(OnAltChanged);
            // 
            // altUpper
            // 
            altUpper.DecimalPlaces = 2;
            altUpper.Location = new System.Drawing.Point(296, 69);
            altUpper.Name = "altUpper";
            altUpper.Size = new System.Drawing.Size(70, 20);
            altUpper.TabIndex = 6;
            altUpper.ValueChanged += new System.EventHandler(OnAltChanged);
            // 
            // lblAlt
            // 
            lblAlt.AutoSize = true;
            lblAlt.Location = new System.Drawing.Point(356, 27);
            lblAlt.Name = "lblAlt";
            lblAlt.Size = new System.Drawing.Size(42, 13);
            lblAlt.TabIndex = 11;
            lblAlt.Text = "Altitude";
            // 
            // longUpper
            // 
            longUpper.Latitude = null;
            longUpper.LatitudeNullString = "";
            longUpper.LatitudePrecision = 0;
            longUpper.LatitudeVisibility = false;
            longUpper.Location = new System.Drawing.Point(190, 69);
            longUpper.Longitude = new decimal(new int[] { 0, 0, 0, 65536 });
            longUpper.LongitudeNullString = "";
            longUpper.LongitudePrecision = 0;
            longUpper.LongitudeVisibility = true;
            longUpper.Name = "longUpper";
            longUpper.Offset = new System.Drawing.Size(3, 0);
            longUpper.ShowUpDown = true;
            longUpper.Size = new System.Drawing.Size(100, 20);
            longUpper.TabIndex = 3;
            longUpper.TabKeyNavigationMode = VisualHint.SmartFieldPackEditor.FieldPackEditor.TabKeyNavigationModes.OnParts;
            longUpper.Text = "E0° 0' 0\" ";
            longUpper.LongitudeChanged += new System.EventHandler(OnLongitudeChanged);
            // 
            // latUpper
            // 
            latUpper.Latitude = new decimal(new int[] { 0, 0, 0, 65536 });
            latUpper.LatitudeNullString = "";
            latUpper.LatitudePrecision = 0;
            latUpper.LatitudeVisibility = true;
            latUpper.Location = new System.Drawing.Point(84, 69);
            latUpper.Longitude = null;
            latUpper.LongitudeNullString = "";
            latUpper.LongitudePrecision = 0;
            latUpper.LongitudeVisibility = false;
            latUpper.Name = "latUpper";
            latUpper.Offset = new System.Drawing.Size(3, 0);
            latUpper.ShowUpDown = true;
            latUpper.Size = new System.Drawing.Size(100, 20);
            latUpper.TabIndex = 1;
            latUpper.TabKeyNavigationMode = VisualHint.SmartFieldPackEditor.FieldPackEditor.TabKeyNavigationModes.OnParts;
            latUpper.Text = "N0° 0' 0\"";
            latUpper.LatitudeChanged += new System.EventHandler(OnLatitudeChanged);
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(187, 27);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(54, 13);
            label4.TabIndex = 1;
            label4.Text = "Longitude";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(84, 24);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(45, 13);
            label3.TabIndex = 0;
            label3.Text = "Latitude";
            // 
            // longLower
            // 
            longLower.Latitude = null;
            longLower.LatitudeNullString = "";
            longLower.LatitudePrecision = 0;
            longLower.LatitudeVisibility = false;
            longLower.Location = new System.Drawing.Point(190, 43);
            longLower.Longitude = new decimal(new int[] { 0, 0, 0, 65536 });
            longLower.LongitudeNullString = "";
            longLower.LongitudePrecision = 0;
            longLower.LongitudeVisibility = true;
            longLower.Name = "longLower";
            longLower.Offset = new System.Drawing.Size(3, 0);
            longLower.ShowUpDown = true;
            longLower.Size = new System.Drawing.Size(100, 20);
            longLower.TabIndex = 2;
            longLower.TabKeyNavigationMode = VisualHint.SmartFieldPackEditor.FieldPackEditor.TabKeyNavigationModes.OnParts;
            longLower.Text = "E0° 0' 0\" ";
            longLower.LongitudeChanged += new System.EventHandler(OnLongitudeChanged);
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(19, 71);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(59, 13);
            label2.TabIndex = 8;
            label2.Text = "Upper limit:";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(19, 46);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(59, 13);
            label1.TabIndex = 2;
            label1.Text = "Lower limit:";
            // 
            // latLower
            // 
            latLower.Latitude = new decimal(new int[] { 0, 0, 0, 65536 });
            latLower.LatitudeNullString = "";
            latLower.LatitudePrecision = 0;
            latLower.LatitudeVisibility = true;
            latLower.Location = new System.Drawing.Point(84, 43);
            latLower.Longitude = null;
            latLower.LongitudeNullString = "";
            latLower.LongitudePrecision = 0;
            latLower.LongitudeVisibility = false;
            latLower.Name = "latLower";
            latLower.Offset = new System.Drawing.Size(3, 0);
            latLower.ShowUpDown = true;
            latLower.Size = new System.Drawing.Size(100, 20);
            latLower.TabIndex = 0;
            latLower.TabKeyNavigationMode = VisualHint.SmartFieldPackEditor.FieldPackEditor.TabKeyNavigationModes.OnParts;
            latLower.Text = "N0° 0' 0\"";
            latLower.LatitudeChanged += new System.EventHandler(OnLatitudeChanged);
            // 
            // grpCartesian
            // 
            grpCartesian.Controls.Add(labelZLB);
            grpCartesian.Controls.Add(labelZUB);
            grpCartesian.Controls.Add(labelZCoord);
            grpCartesian.Controls.Add(lowerZ);
            grpCartesian.Controls.Add(unitZ);
            grpCartesian.Controls.Add(upperZ);
            grpCartesian.Controls.Add(label13);
            grpCartesian.Controls.Add(lowerY);
            grpCartesian.Controls.Add(unitY);
            grpCartesian.Controls.Add(upperY);
            grpCartesian.Controls.Add(label12);
            grpCartesian.Controls.Add(label9);
            grpCartesian.Controls.Add(lowerX);
            grpCartesian.Controls.Add(label8);
            grpCartesian.Controls.Add(unitX);
            grpCartesian.Controls.Add(upperX);
            grpCartesian.Location = new System.Drawing.Point(4, 4);
            grpCartesian.Name = "grpCartesian";
            grpCartesian.Size = new System.Drawing.Size(482, 197);
            grpCartesian.TabIndex = 0;
            grpCartesian.TabStop = false;
            grpCartesian.Text = "Settings";
            // 
            // labelZLB
            // 
            labelZLB.AutoSize = true;
            labelZLB.Location = new System.Drawing.Point(11, 129);
            labelZLB.Name = "labelZLB";
            labelZLB.Size = new System.Drawing.Size(72, 13);
            labelZLB.TabIndex = 22;
            labelZLB.Text = "Lower bound:";
            // 
            // labelZUB
            // 
            labelZUB.AutoSize = true;
            labelZUB.Location = new System.Drawing.Point(11, 155);
            labelZUB.Name = "labelZUB";
            labelZUB.Size = new System.Drawing.Size(72, 13);
            labelZUB.TabIndex = 23;
            labelZUB.Text = "Upper bound:";
            // 
            // labelZCoord
            // 
            labelZCoord.AutoSize = true;
            labelZCoord.Location = new System.Drawing.Point(141, 109);
            labelZCoord.Name = "labelZCoord";
            labelZCoord.Size = new System.Drawing.Size(68, 13);
            labelZCoord.TabIndex = 2;
            labelZCoord.Text = "Z Coordinate";
            // 
            // lowerZ
            // 
            lowerZ.DecimalPlaces = 2;
            lowerZ.Location = new System.Drawing.Point(93, 127);
            lowerZ.Name = "lowerZ";
            lowerZ.Size = new System.Drawing.Size(68, 20);
            lowerZ.TabIndex = 8;
            lowerZ.ValueChanged += new System.EventHandler(OnZCoordChanged);
            // 
            // unitZ
            // 
            unitZ.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            unitZ.FormattingEnabled = true;
            unitZ.Location = new System.Drawing.Point(167, 138);
            unitZ.Name = "unitZ";
            unitZ.Size = new System.Drawing.Size(105, 21);
            unitZ.TabIndex = 9;
            unitZ.SelectedIndexChanged += new System.EventHandler(OnZCoordChanged);
            // 
            // upperZ
            // 
            upperZ.DecimalPlaces = 2;
            upperZ.Location = new System.Drawing.Point(93, 152);
            upperZ.Name = "upperZ";
            upperZ.Size = new System.Drawing.Size(68, 20);
            upperZ.TabIndex = 10;
            upperZ.ValueChanged += new System.EventHandler(OnZCoordChanged);
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Location = new System.Drawing.Point(332, 24);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(68, 13);
            label13.TabIndex = 1;
            label13.Text = "Y Coordinate";
            // 
            // lowerY
            // 
            lowerY.DecimalPlaces = 2;
            lowerY.Location = new System.Drawing.Point(291, 46);
            lowerY.Name = "lowerY";
            lowerY.Size = new System.Drawing.Size(68, 20);
            lowerY.TabIndex = 4;
            lowerY.ValueChanged += new System.EventHandler(OnYCoordChanged);
            // 
            // unitY
            // 
            unitY.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            unitY.FormattingEnabled = true;
            unitY.Location = new System.Drawing.Point(366, 58);
            unitY.Name = "unitY";
            unitY.Size = new System.Drawing.Size(105, 21);
            unitY.TabIndex = 5;
            unitY.SelectedIndexChanged += new System.EventHandler(OnYCoordChanged);
            // 
            // upperY
            // 
            upperY.DecimalPlaces = 2;
            upperY.Location = new System.Drawing.Point(291, 72);
            upperY.Name = "upperY";
            upperY.Size = new System.Drawing.Size(68, 20);
            upperY.TabIndex = 6;
            upperY.ValueChanged += new System.EventHandler(OnYCoordChanged);
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new System.Drawing.Point(141, 24);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(68, 13);
            label12.TabIndex = 0;
            label12.Text = "X Coordinate";
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new System.Drawing.Point(11, 48);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(72, 13);
            label9.TabIndex = 3;
            label9.Text = "Lower bound:";
            // 
            // lowerX
            // 
            lowerX.DecimalPlaces = 2;
            lowerX.Location = new System.Drawing.Point(93, 46);
            lowerX.Name = "lowerX";
            lowerX.Size = new System.Drawing.Size(68, 20);
            lowerX.TabIndex = 0;
            lowerX.ValueChanged += new System.EventHandler(OnXCoordChanged);
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(11, 74);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(72, 13);
            label8.TabIndex = 11;
            label8.Text = "Upper bound:";
            // 
            // unitX
            // 
            unitX.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            unitX.FormattingEnabled = true;
            unitX.Location = new System.Drawing.Point(167, 58);
            unitX.Name = "unitX";
            unitX.Size = new System.Drawing.Size(105, 21);
            unitX.TabIndex = 1;
            unitX.SelectedIndexChanged += new System.EventHandler(OnXCoordChanged);
            // 
            // upperX
            // 
            upperX.DecimalPlaces = 2;
            upperX.Location = new System.Drawing.Point(93, 72);
            upperX.Name = "upperX";
            upperX.Size = new System.Drawing.Size(68, 20);
            upperX.TabIndex = 2;
            upperX.ValueChanged += new System.EventHandler(OnXCoordChanged);
            // 
            // panel2
            // 
            panel2.Controls.Add(btnOK);
            panel2.Controls.Add(btnCancel);
            panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            panel2.Location = new System.Drawing.Point(0, 235);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(496, 31);
            panel2.TabIndex = 2;
            // 
            // btnOK
            // 
            btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOK.Location = new System.Drawing.Point(318, 5);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 0;
            btnOK.Text = "&OK";
            btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(399, 5);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 1;
            btnCancel.Text = "&Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // SpaceEditDlg
            // 
            AcceptButton = btnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(496, 266);
            Controls.Add(panel2);
            Controls.Add(splitContainer1);
            Controls.Add(panel1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "SpaceEditDlg";
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Space Editor";
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.ResumeLayout(false);
            grpLLA.ResumeLayout(false);
            grpLLA.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(altLower)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(altUpper)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(longUpper)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(latUpper)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(longLower)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(latLower)).EndInit();
            grpCartesian.ResumeLayout(false);
            grpCartesian.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(lowerZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(upperZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lowerY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(upperY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(lowerX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(upperX)).EndInit();
            panel2.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion

        #region Private Data
        /// <summary>
        /// The working copy built in the constructor; every handler edits it in place, and Space
        /// returns it.
        /// </summary>
        private Space mSpace;
        /// <summary>
        /// Source of the allowed masks, the Cartesian and LLA limits, and the defaults used when
        /// the system or the axes change.
        /// </summary>
        private ISpaceProperty mMeta;
        /// <summary>
        /// True while code is writing controls; every handler returns without work while it is set.
        /// </summary>
        private bool mInitializing;
        /// <summary>
        /// Disposed in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox cmbCoordSystem;
        private System.Windows.Forms.Label label6;
        /// <summary>
        /// Panel1 holds grpLLA and Panel2 holds grpCartesian; the Display methods collapse one of
        /// them.
        /// </summary>
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.GroupBox grpLLA;
        private System.Windows.Forms.NumericUpDown altUpper;
        private System.Windows.Forms.Label lblAlt;
        /// <summary>
        /// The four LatLongEditor fields each show only latitude or only longitude, and their
        /// change events go to OnLatitudeChanged or OnLongitudeChanged.
        /// </summary>
        private VisualHint.SmartFieldPackEditor.LatitudeLongitude.LatLongEditor longUpper;
        private VisualHint.SmartFieldPackEditor.LatitudeLongitude.LatLongEditor latUpper;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private VisualHint.SmartFieldPackEditor.LatitudeLongitude.LatLongEditor longLower;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private VisualHint.SmartFieldPackEditor.LatitudeLongitude.LatLongEditor latLower;
        private System.Windows.Forms.GroupBox grpCartesian;
        private System.Windows.Forms.Label labelZCoord;
        private System.Windows.Forms.NumericUpDown lowerZ;
        private System.Windows.Forms.ComboBox unitZ;
        private System.Windows.Forms.NumericUpDown upperZ;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.NumericUpDown lowerY;
        private System.Windows.Forms.ComboBox unitY;
        private System.Windows.Forms.NumericUpDown upperY;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label9;
        /// <summary>
        /// lowerX and upperX share one range from InitBounds, and the ValueChanged events of both
        /// go to OnXCoordChanged.
        /// </summary>
        private System.Windows.Forms.NumericUpDown lowerX;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox unitX;
        private System.Windows.Forms.NumericUpDown upperX;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ComboBox cmbAxes;
        private System.Windows.Forms.Label labelZLB;
        private System.Windows.Forms.Label labelZUB;
        private System.Windows.Forms.Panel panel2;

        #endregion

        /// <summary>
        /// DialogResult OK closes the modal dialog without changing mSpace; the form's AcceptButton
        /// points here.
        /// </summary>
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        /// <summary>
        /// Holds the unit for both altitude bounds. It is read by OnAltChanged and
        /// OnAltUnitsChanged, which store metres when it is empty.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbAltUnits;
        /// <summary>
        /// The lower altitude control, ranged by the Cartesian Z limits but clamped by OnAltChanged
        /// to the LLA Z limits.
        /// </summary>
        private System.Windows.Forms.NumericUpDown altLower;
    }
}
