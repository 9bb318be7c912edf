// Namespaces the scripts use but that hold nothing they call.
namespace DogeRunExtension { }

namespace DogeRun.Inventory { }
