/*
 * Kind tag with two values, BaseClass 0 and SubClass 1.
 */
namespace RenleRa.Json.Examples
{
public enum JNObjectType { BaseClass = 0, SubClass = 1 };
}
