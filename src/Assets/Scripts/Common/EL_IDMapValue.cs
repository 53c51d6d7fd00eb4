/// <summary>
/// IDで引ける値
/// </summary>
public interface EL_IDMapValue<TKey>
{
	TKey GetID();
}
