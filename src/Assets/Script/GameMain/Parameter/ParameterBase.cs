/*
 * Generic base for parameter components. It holds an inspector array of records and requires
 * subclasses to supply id lookup. GetParamList returns that array itself, not a copy. The
 * self-referencing type constraint ties each subclass to its own record type.
 */
using UnityEngine;

public abstract class ParameterBase<Class, Param> : MonoBehaviour
where Class : ParameterBase<Class, Param>
{
	public Param[] list;

	public abstract Param GetParamFromId(int id);

	public virtual Param[] GetParamList()
	{
		return list;
	}

}
