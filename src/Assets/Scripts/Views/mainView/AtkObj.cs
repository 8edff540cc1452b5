/// <summary>
/// Attack event data: a customer id if isCustomerAtk, otherwise a monster id.
/// </summary>
public class AtkObj
{
    public long id;
    public bool isCustomerAtk;

    public AtkObj(long id, bool isCustomerAtk)
    {
        this.id = id;
        this.isCustomerAtk = isCustomerAtk;
    }
}
