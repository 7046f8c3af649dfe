// SKELETON
public class CEventProvider
{
}
