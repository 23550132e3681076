/*
 * Hands out copies of stored customers, either by uid or picked at random for an order.
 */
using System;

using System.Linq;
using UnityEngine;

public class CustomersManager: DataStorageManager<Customer>
{
    
    public virtual Customer GetCustomerByUid (string uid)
    {
        return GetStorageItem (uid).Clone () as Customer;
    }

    public virtual Customer GetCustomerForOrder (Order order)
    {
        // Unity's integer Random.Range excludes the maximum, so 4 customers give an index from 0
        // to 3; the order argument plays no part in the pick.
        int index = UnityEngine.Random.Range (0, StorageItems.Count());

        Customer customer = StorageItems.ElementAt (index);

        return customer.Clone () as Customer;
    }
}
