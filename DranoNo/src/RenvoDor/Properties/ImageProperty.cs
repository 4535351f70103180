using System;

using RenvoDor.Platform;

namespace RenvoDor.Properties {

  /// <summary>Image property class.</summary>
  /// <remarks>This property takes charge of managing an Image
  /// object contained in its own <c>Default</c> field.</remarks>
  public sealed class ImageProperty: MetaProperty, IImageProperty {
    /// <summary>Initializes a new instance of the ImageProperty class.
    /// ImageProperty Constructor.</summary>
    /// <param name="name">The name of the property.</param>
    /// <param name="category">The category of the property.</param>
    /// <param name="display">The display name of the property.</param>
    /// <param name="description">The description of the property.</param>
    /// <param name="editor">The editor for the property.</param>
    /// <param name="readOnly">The read only flag for the property.</param>
    /// <param name="visibility">The visibility flag for the property.</param>
    /// <param name="image">The image of the property.</param>
    public ImageProperty(string name, string category, string display, string description
        , IClassInfo editor, bool readOnly, Visibility visibility, System.Drawing.Image image) : base(name, category, display, description, editor, readOnly, visibility) {
      Type = PropertyType.Image;
      if(image != null) {
        // A private Bitmap copy is taken so the caller may dispose its own image; a null image
        // leaves the property empty.
        mImage = new System.Drawing.Bitmap(image);
      }
    }

    /// <summary>Initializes a new instance of the ImageProperty class.</summary>
    /// <param name="rhs">The meta property to be copied.</param>
    private ImageProperty(ImageProperty rhs): base(rhs) {
      if(rhs != null) {
        mImage = rhs.mImage != null ? new System.Drawing.Bitmap(rhs.mImage) : null;
        mDisposed = rhs.mDisposed;
      }
    }

    /// <summary>Release unmanaged resources held by this object.</summary>
    ~ImageProperty() {
      // Passes false so the managed image is not touched during finalization.
      Dispose(false);
    }

    /// <summary>Determines if two properties are equal.</summary>
    /// <param name="obj">The object with which to compare.</param>
    public override bool Equals(object obj) {
      IImageProperty p = obj as IImageProperty;
      // The == here compares references, so two properties are equal only when they hold the same
      // Image instance (or both hold none), never by picture content.
      if(p != null) return base.Equals(obj) && mImage == p.Image;
      return false;
    }

    /// <summary>Clone this property and return a copy of it.</summary>
    public override object Clone() {
      return new ImageProperty(this);
    }

    /// <summary>Obtains the hash code.</summary>
    public override int GetHashCode() {
      return base.GetHashCode();
    }

    /// <summary>Gets the copy of the contained Image.</summary>
    public override object Default {
      get {
        // Each call builds a new Bitmap that the caller owns and must dispose; null when there is
        // no image.
        return mImage != null ? new System.Drawing.Bitmap(mImage) : null;
      }
    }

    /// <summary>Gets the contained Image.</summary>
    public System.Drawing.Image Image {
      get {
        // Unlike Default, this hands out the held instance itself, so disposing it affects this
        // property.
        return mImage;
      }
    }

    /// <summary>Dispose of resources held by this object.</summary>
    public void Dispose() {
      Dispose(true);
    }

    /// <summary>Dispose of unmanaged resources held by this object.</summary>
    /// <param name="disposing">Indicates whether disposing is occurring.</param>
    private void Dispose(bool disposing) {
      if(!mDisposed) {
        // Setting the flag first makes later Dispose calls do nothing.
        mDisposed = true;
        if(disposing) {
          if(mImage != null) {
            mImage.Dispose();
            mImage = null;
            GC.SuppressFinalize(this);
          }
        }
      }
    }

    /// <summary>Holds the image property.</summary>
    private System.Drawing.Image mImage;

    /// <summary>Indicates whether the object is disposed.</summary>
    private bool mDisposed;
  }
}
