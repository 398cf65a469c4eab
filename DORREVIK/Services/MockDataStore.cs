/*
 * Declares MockDataStore, a public class with no members at all.
 */
namespace DORREVIK.Services
{
    public class MockDataStore
    {
    }
}
