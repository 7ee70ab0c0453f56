namespace Norvatec.CommDtm.RK512CommDtm {
    using SolsaTra.V1;
    using SolsaTra.V1.PI;
    using SolsaTra.V1.Station.FlexiLink;
    using Norvatec.SyteVo.Misc.Utils;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Implements the IFlexiLinkProcessImage interface by delegating all
    /// calls to a wrapped IFlexiLinkProcessImage.
    /// </summary>
    internal sealed class DelegatingFlexiLinkProcessImage : IFlexiLinkProcessImage, IDisposable
    {
        #region Member Variables

        /// <summary>
        /// The letter of the FlexiLink this instance provides process images for.
        /// </summary>
        private readonly FlexiLinkLetter _letter;

        /// <summary>
        /// The wrapped IFlexiLinkProcessImage.
        /// </summary>
        private IFlexiLinkProcessImage _processImage;

        #endregion

        #region Construction

        /// <summary>
        /// Creates a new instance of the <see cref="DelegatingFlexiLinkProcessImage"/> class. This instance
        /// will provide the process image for FlexiLink with the given <see cref="FlexiLinkLetter">letter</see>.
        /// </summary>
        /// <param name="letter">The letter of the FlexiLink to provide process images for.</param>
        public DelegatingFlexiLinkProcessImage(FlexiLinkLetter letter)
        {
            _letter = letter;
        }

        #endregion

        #region IFlexiLinkProcessImage Members

        /// <summary>
        /// Gets or sets the wrapped IFlexiLinkProcessImage. Except for the <see cref="Letter"/> and
        /// <see cref="ToString"/> methods, all other calls will be delegated to it.
        /// </summary>
        public IFlexiLinkProcessImage WrappedProcessImage {
            get { return _processImage; }
            set {
                if (_processImage == value) {
                    return;
                }

                if (_processImage != null) {
                    _processImage.Changed -= ProcessImage_Changed;
                }

                _processImage = value;

                if (_processImage != null) {
                    _processImage.Changed += ProcessImage_Changed;
                }

                OnChanged(FlexiLinkPIChangedEventArgs.ForCompleteReset());
            }
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString() {
            return _processImage == null ?
                "No PI wrapped" :
                "PI wrapped";
        }

        /// <summary>
        /// Simulates the provided collection of bit states.
        /// </summary>
        /// <param name="bitStates">The dictionary containing the <see cref="Bit"/> states.</param>
        public void SetBitStates(IDictionary<Bit, bool> bitStates)
        {
            if (_processImage != null) {
                _processImage.SetBitStates(bitStates);
            }
        }

        /// <summary>
        /// Gets the <see cref="FlexiLink"/> letter. This call is <b>not </b> delegated to the wrapped process image.
        /// </summary>
        public FlexiLinkLetter Letter
        {
            get { return _letter; }
        }

        /// <summary>
        /// Gets all <see cref="Bit"/> addresses that will be or have been updated when the instance
        /// for which this call was executed received a <see cref="IFlexiLinkProcessImage.Changed"/>
        /// event.
        /// </summary>
        public IList<Bit> Bits
        {
            get {
                return _processImage == null ? new Bit[] { } : _processImage.Bits;
            }
        }

        /// <summary>
        /// Gets the tag name of the FlexiLink <see cref="FlexiLinkModule"/> in the
        /// SyteVo configuration which represents this <see cref="IFlexiLinkProcessImage"/>.
        /// </summary>
        public string ModuleTagName
        {
            get {
                return _processImage == null ? string.Empty : _processImage.ModuleTagName;
            }
        }

        /// <summary>
        /// Gets all <see cref="Bit"/> addresses that will be or have been updated when the instance
        /// for which this call was executed received a <see cref="IFlexiLinkProcessImage.Changed"/>
        /// event.
        /// </summary>
        /// <param name="mode">The FlexiLink mode for which to get the bits.</param>
        /// <returns>A collection of bits memory addresses.</returns>
        public IList<Bit> GetBits(FlexiLinkMode mode)
        {
            return _processImage == null ? new Bit[] { } : _processImage.GetBits(mode);
        }

        /// <summary>
        /// Gets the tag name of the specified <see cref="Bit"/>.
        /// This call may be costly and should not be used in cycling code.
        /// </summary>
        /// <param name="bit">The <see cref="Bit"/> for which to get the tag name.</param>
        /// <returns>The tag name assigned to the <see cref="Bit"/>, or an empty string
        /// if no process image is wrapped.</returns>
        public string GetBitTagName(Bit bit)
        {
            return _processImage == null ? string.Empty : _processImage.GetBitTagName(bit);
        }

        /// <summary>
        /// Gets the state of a <see cref="Bit"/> based on the process image data.
        /// </summary>
        /// <param name="bit">The bit for which to get the state.</param>
        /// <returns><c>True</c> if the bit is in ON state, <c>false</c> otherwise.</returns>
        public bool GetBitState(Bit bit)
        {
            return _processImage != null && _processImage.GetBitState(bit);
        }

        /// <summary>
        /// Gets a flag indicating whether a sensor bit is configured or not.
        /// </summary>
        /// <param name="bit">The process image bit address to check.</param>
        /// <returns><c>True</c> if the bit is configured, <c>false</c> otherwise.</returns>
        public bool GetBitEnabled(Bit bit)
        {
            return _processImage != null && _processImage.GetBitEnabled(bit);
        }

        /// <summary>
        /// Gets the tag name of the byte at the specified offset. This
        /// call may be costly and should not be used in cycling code.
        /// </summary>
        /// <param name="byteOffset">The byte offset in the process image.</param>
        /// <returns>The tag name assigned to the byte at <paramref name="byteOffset"/>, or an empty string
        /// if no process image is wrapped.</returns>
        public string GetByteTagName(int byteOffset)
        {
            return _processImage == null ? string.Empty : _processImage.GetByteTagName(byteOffset);
        }

        /// <summary>
        /// Gets a value indicating whether this instance is available or not. Many properties of
        /// the <see cref="IFlexiLinkProcessImage"/> instance may throw a FlexiLinkException when
        /// IsAvailable returns <c>false</c>.
        /// </summary>
        public bool IsAvailable
        {
            get {
                return _processImage != null && _processImage.IsAvailable;
            }
        }

        /// <summary>
        /// Sets the tag name of the specified <see cref="Bit"/>.
        /// This call may be costly and should not be used in cycling code.
        /// </summary>
        /// <param name="bit">The <see cref="Bit"/> for which to set the tag name.</param>
        /// <param name="tagName">The new tag name to use.</param>
        public void SetBitTagName(Bit bit, string tagName)
        {
            if (_processImage != null) {
                _processImage.SetBitTagName(bit, tagName);
            }
        }

        /// <summary>
        /// Sets the tag name of the byte at the specified offset. This
        /// call may be costly and should not be used in cycling code.
        /// </summary>
        /// <param name="byteOffset">The byte offset in the process image.</param>
        /// <param name="tagName">The new tag name to use.</param>
        public void SetByteTagName(int byteOffset, string tagName)
        {
            if (_processImage != null) {
                _processImage.SetByteTagName(byteOffset, tagName);
            }
        }

        /// <summary>
        /// Occurs whenever the wrapped process image changes or a different
        /// process image is wrapped.
        /// </summary>
        public event EventHandler<FlexiLinkPIChangedEventArgs> Changed;

        #endregion

        #region Private Methods

        /// <summary>
        /// Handles changes to the process image.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The event data.</param>
        private void ProcessImage_Changed(object sender, FlexiLinkPIChangedEventArgs e) {
            OnChanged(e);
        }

        /// <summary>
        /// Raises the <see cref="Changed"/> event.
        /// </summary>
        /// <param name="args">The <see cref="FlexiLinkPIChangedEventArgs"/> to pass.</param>
        private void OnChanged(FlexiLinkPIChangedEventArgs args) {
            EventHelper.Fire(Changed, this, args);
        }

        #endregion

        #region IDisposable Members

        /// <inheritdoc/>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the resources used by DelegatingFlexiLinkProcessImage.
        /// </summary>
        /// <param name="disposing">
        /// <c>True</c> to release the wrapped process image.
        /// </param>
        private void Dispose(bool disposing) {
            if (disposing) {
                WrappedProcessImage = null;
            }
        }

        #endregion
    }
}
