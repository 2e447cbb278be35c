using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace EvneVan.PrecisionLaserTemplator.View
{
    /// <summary>
    /// This is a homemade sizeable button
    /// </summary>
    public class AutoSizeButton : Button
    {
        /// <summary>
        /// This is the internal state for the button
        /// </summary>
        private PushButtonState state = PushButtonState.Normal;

        /// <summary>
        /// Handles the creation of the button control
        /// </summary>
        public AutoSizeButton( )
            : base( )
        {
            // UserPaint lets OnPaint draw everything; double buffering avoids flicker when state
            // changes repaint.
            SetStyle( ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true );
            return;
        }

        /// <summary>
        /// This method handles the paint event.
        /// </summary>
        /// <param name="e">The system paint arguement</param>
        protected override void OnPaint( PaintEventArgs e )
        {
            if ( string.IsNullOrEmpty( Text.Trim( ) ) || ( Image != null ) )
            {
                //this sets the button to the default style if there is no text or if there is an
                //image associated with it.
                base.OnPaint( e );
                return;
            }

            ButtonRenderer.DrawParentBackground( e.Graphics, ClientRectangle, this );
            ButtonRenderer.DrawButton( e.Graphics, ClientRectangle, state );

            using ( StringFormat format = new StringFormat( ) )
            {
                Font f = Font;
                format.Alignment = StringAlignment.Center;
                format.LineAlignment = StringAlignment.Center;
                // Ampersand mnemonics are drawn underlined rather than printed as literal
                // characters.
                format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
                using ( Pen pen = new Pen( ForeColor ) )
                {
                    SizeF sizeF = e.Graphics.MeasureString( Text, f );
                    // Text may use 95% of the button width, leaving a small margin inside the
                    // border.
                    double restrictedWidth = ( Size.Width * 0.95 );
                    if ( sizeF.Width > restrictedWidth )
                    {
                        //make the font smaller
                        double fontSize = ( ( Font.Size / sizeF.Width ) * restrictedWidth );
                        // The new size scales the font by the ratio of the allowed width to the
                        // measured width; e.g. a 12pt caption measuring 120px on a 100px button
                        // gets 12 / 120 * 95 = 9.5pt.
                        f = new Font( f.FontFamily, ( float )( fontSize ), f.Style );
                    }
                    e.Graphics.DrawString( Text, f, pen.Brush, new RectangleF( ClientRectangle.Left, ClientRectangle.Top, Width, Height ), format );
                    // Only a font created here is disposed; the control's own Font must stay alive
                    // after painting.
                    if ( f != Font )
                    {
                        f.Dispose( );
                    }
                }
            }
        }

        /// <summary>
        /// Handles the mouse down event of the control
        /// </summary>
        /// <param name="e">The system acquired mouse event arguement</param>
        protected override void OnMouseDown( MouseEventArgs e )
        {
            base.OnMouseDown( e );
            // Every state change invalidates so the next paint shows the new look.
            state = PushButtonState.Pressed;
            Invalidate( );
            return;
        }

        /// <summary>
        /// This method handles the mouse enter event of the control
        /// </summary>
        /// <param name="e">The system event arguments passed to the method</param>
        protected override void OnMouseEnter( System.EventArgs e )
        {
            base.OnMouseEnter( e );
            state = PushButtonState.Hot;
            Invalidate( );
            return;
        }

        /// <summary>
        /// This method handles the mouse leave event.
        /// </summary>
        /// <param name="e">The system arguments being passed to the method</param>
        protected override void OnMouseLeave( System.EventArgs e )
        {
            base.OnMouseLeave( e );
            state = PushButtonState.Normal;
            Invalidate( );
        }

        /// <summary>
        /// Handles the mouse up event of the control
        /// </summary>
        /// <param name="e">The system acquired mouse event arguements</param>
        protected override void OnMouseUp( MouseEventArgs e )
        {
            base.OnMouseUp( e );
            // Releasing returns the look to hot, since the pointer is treated as still over the
            // button.
            OnMouseEnter( e );
            return;
        }   //END METHOD 

        /// <summary>
        /// This method handles the mouse move event of the control.
        /// </summary>
        /// <param name="e">The system acquired mouse event arguements</param>
        protected override void OnMouseMove( MouseEventArgs e )
        {
            base.OnMouseMove( e );
            bool isPressed = ( ( e.Button & MouseButtons.Left ) == MouseButtons.Left );
            bool isMouseOutside = ( !ClientRectangle.Contains( e.Location ) );
            // Dragging out of the button with the left button held drops the pressed look without
            // waiting for the mouse to leave.
            if ( isPressed && isMouseOutside && state == PushButtonState.Pressed )
            {
                OnMouseLeave( e );
            }
        }
    }   //END CLASS
}
