/*
 * Defines one client profile as an Azure table storage entity: string and DateTime values that the
 * StorageClient table context writes to a table row and reads back from it. Each value lives in a
 * private backing field behind a plain public get/set property. Nothing validates or converts a
 * value, so whatever a caller assigns is what gets stored. An entity is either created with its
 * partition and row keys up front, or created empty through the parameterless constructor and then
 * filled in property by property. The keys and the timestamp come from the TableServiceEntity base
 * class, not from the fields declared here.
 */
using System;
using Microsoft.WindowsAzure.StorageClient;

namespace Clients
{
    public class ProfileDataModel : TableServiceEntity
    {
        /// <summary>
        /// Passes both keys straight to TableServiceEntity, where together they identify the row.
        /// Two entities built with the same pair therefore address the same table row.
        /// </summary>
        public ProfileDataModel(string partitionKey, string rowKey)
            : base(partitionKey, rowKey)
        {
        
        }

        // The data service client builds each entity it reads through this constructor.
        public ProfileDataModel()
        {
        }

        /// <summary>
        /// Each backing field starts at its type's default until a setter or the data service
        /// client assigns it: null for every string and DateTime.MinValue for every DateTime.
        /// </summary>
        private string _accountID;
        private string _clientName;
        private string _address;
        private string _city;
        private string _state;
        private string _zip;
        private string _routingABA;
        private string _bankAccountNumber;
        private string _fedTaxID;
        private string _stateTaxID;
        private string _organizationalType;
        private string _contactName;
        private string _email;
        private string _phone;
        private string _userName;
        private string _password;
        /// <summary>
        /// These three DateTime fields cannot be null, unlike the string fields. An unset date is
        /// therefore indistinguishable from one set explicitly to DateTime.MinValue.
        /// </summary>
        private DateTime _dateOpened;
        private DateTime _dateClosed;
        private string _dnsProvider;
        private DateTime _certExpireDate;
        private string _certProvider;
        private string _hostSystem;
        private string _sellerAccountID;
        private string _sellerAssociation;


        /// <summary>
        /// Every property in the class follows this pattern: the getter returns the backing field
        /// and the setter overwrites it, with no checks, trimming or change notification. The table
        /// client serializes the entity through these public properties.
        /// </summary>
        public string AccountID
        {
            get
            {
                return _accountID;
            }
            set
            {
                _accountID = value;
            }
        }

        public string ClientName
        {
            get
            {
                return _clientName;
            }
            set
            {
                _clientName = value;
            }
        }

        public string Address
        {
            get
            {
                return _address;
            }
            set
            {
                _address = value;
            }
        }

        public string City
        {
            get
            {
                return _city;
            }
            set
            {
                _city = value;
            }
        }

        public string State
        {
            get
            {
                return _state;
            }
            set
            {
                _state = value;
            }
        }

        /// <summary>
        /// Zip, like the other number-like values below, is kept as a string, so leading zeros and
        /// any formatting the caller supplies are stored unchanged; "02134" stays five characters.
        /// </summary>
        public string Zip
        {
            get
            {
                return _zip;
            }
            set
            {
                _zip = value;
            }
        }

        public string RoutingABA
        {
            get
            {
                return _routingABA;
            }
            set
            {
                _routingABA = value;
            }
        }

        public string BankAccountNumber
        {
            get
            {
                return _bankAccountNumber;
            }
            set
            {
                _bankAccountNumber = value;
            }
        }

        public string FedTaxID
        {
            get
            {
                return _fedTaxID;
            }
            set
            {
                _fedTaxID = value;
            }
        }

        public string StateTaxID
        {
            get
            {
                return _stateTaxID;
            }
            set
            {
                _stateTaxID = value;
            }
        }

        public string OrganizationalType
        {
            get
            {
                return _organizationalType;
            }
            set
            {
                _organizationalType = value;
            }
        }

        public string ContactName
        {
            get
            {
                return _contactName;
            }
            set
            {
                _contactName = value;
            }
        }

        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                _email = value;
            }
        }

        public string Phone
        {
            get
            {
                return _phone;
            }
            set
            {
                _phone = value;
            }
        }

        public string UserName
        {
            get
            {
                return _userName;
            }
            set
            {
                _userName = value;
            }
        }

        public string Password
        {
            get
            {
                return _password;
            }
            set
            {
                _password = value;
            }
        }

        /// <summary>
        /// Stores the DateTime exactly as given, including its Kind. No conversion to UTC happens
        /// in this class.
        /// </summary>
        public DateTime DateOpened
        {
            get
            {
                return _dateOpened;
            }
            set
            {
                _dateOpened = value;
            }
        }

        /// <summary>
        /// Nothing here ties this date to DateOpened or checks that it comes later. Leaving it
        /// unset keeps DateTime.MinValue.
        /// </summary>
        public DateTime DateClosed
        {
            get
            {
                return _dateClosed;
            }
            set
            {
                _dateClosed = value;
            }
        }

        public string DNSProvider
        {
            get
            {
                return _dnsProvider;
            }
            set
            {
                _dnsProvider = value;
            }
        }

        /// <summary>
        /// Like the other dates, this one is set independently, and nothing here compares it
        /// against the current time.
        /// </summary>
        public DateTime CertExpireDate
        {
            get
            {
                return _certExpireDate;
            }
            set
            {
                _certExpireDate = value;
            }
        }

        public string CertProvider
        {
            get
            {
                return _certProvider;
            }
            set
            {
                _certProvider = value;
            }
        }

        public string HostSystem
        {
            get
            {
                return _hostSystem;
            }
            set
            {
                _hostSystem = value;
            }
        }

        /// <summary>
        /// A plain string, kept separate from AccountID. This class does not check it against any
        /// other entity's keys.
        /// </summary>
        public string SellerAccountID
        {
            get
            {
                return _sellerAccountID;
            }
            set
            {
                _sellerAccountID = value;
            }
        }

        /// <summary>
        /// The last stored value; adding a property later means adding both a backing field and a
        /// public get/set pair so the table client picks it up.
        /// </summary>
        public string SellerAssociation
        {
            get
            {
                return _sellerAssociation;
            }
            set
            {
                _sellerAssociation = value;
            }
        }
    }
}
