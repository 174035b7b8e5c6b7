// Namespaces that using lines in src/ name, and from which src/ calls nothing.
namespace SolvoRio.DBComponents.Types { }
namespace SolvoRio.Library.Resources { }
namespace SolvoRio.IXNEDEX.DBUpdate { }
