-- Stand-in for the QBDEMO company file: a few tables in their plainest form, loaded by stubs/qbdemo.
CREATE TABLE Account (ListID TEXT, FullName TEXT, AccountType TEXT, Balance REAL);
INSERT INTO Account VALUES ('80000001', 'Checking', 'Bank', 1250.5);
INSERT INTO Account VALUES ('80000002', 'Rent, Office', 'Expense', 300);
INSERT INTO Account VALUES ('80000003', char(10) || 'Sales' || char(10) || 'Income' || char(13) || char(10), 'Income', NULL);
INSERT INTO Account VALUES ('80000004', 'Petty "Cash"' || char(13) || char(10) || 'Drawer', 'Bank', 20);

CREATE TABLE Customer (ListID TEXT, Name TEXT);
INSERT INTO Customer VALUES ('C1', 'Abercrombie');
INSERT INTO Customer VALUES ('C2', 'Baker');

CREATE TABLE Vendor (ListID TEXT, Name TEXT);
