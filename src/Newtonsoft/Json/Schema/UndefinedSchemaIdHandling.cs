/*
 * Three choices for a schema id that is not defined: none, the type name or the assembly-qualified
 * name.
 */
namespace Newtonsoft.Json.Schema
{
    public enum UndefinedSchemaIdHandling
    {
        None,
        UseTypeName,
        UseAssemblyQualifiedName
    }
}
