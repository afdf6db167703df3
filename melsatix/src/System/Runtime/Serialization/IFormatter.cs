/*
 * Declares a contract for writing an object to a stream and reading it back.
 */
namespace System.Runtime.Serialization {
public interface IFormatter {
	void Serialize(System.IO.Stream serializationStream, object o);
	object Deserialize(System.IO.Stream serializationStream);
}
} // namespace
