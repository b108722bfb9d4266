// Namespaces that files import without using a type of theirs.
namespace GalmeVio.DependencyServices { }
namespace GalmeVio.Values { }
namespace GalmeVio.CustomViews.Value { }
namespace FFImageLoading { }
namespace FFImageLoading.Forms { }
