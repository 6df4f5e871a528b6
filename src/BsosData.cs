/*
 * Groups lists of barcodes, departments, products and users; from outside the class it can only be
 * built by passing all four lists, which are stored as given with no copying or null checks.
 */
using System.Collections.Generic;
using Daldetro.Bsos.Contracts;

namespace Wms.Bsos.Api.Client
{
    public class BsosData
    {
        private BsosData() { }

        public BsosData(List<Barcode> barcodes, List<Department> departments, List<Product> products, List<User> users)
        {
            Barcodes = barcodes;
            Departments = departments;
            Products = products;
            Users = users;
        }

        public List<Barcode> Barcodes { get; set; }
        public List<Department> Departments { get; set; }
        public List<Product> Products { get; set; }
        public List<User> Users { get; set; }
    }
}
