// Namespaces that 010's files import and no file fills; nothing is used from them.
namespace RenvoDor.Common { }
namespace RenvoDor.Properties.Editing { }
namespace DranoNo.CoreEditors { }
namespace DranoNo.GIDE { }
namespace SmartPropertyGrid.Editors { }
namespace SmartPropertyGrid.BrixData { }
