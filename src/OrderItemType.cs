// Saved as a number in the profile (ActiveOrders); GetStartOrder leaves it at 0, the tutorial Pizza order.
public enum OrderItemType
{
    Pizza = 0,
    Salad = 1,
    Sushi = 2,
    Kebab = 3,
    Icecream = 4,
    Noodles = 5
}
