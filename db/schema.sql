-- Tables of the back office. PostgreSQL stands in for the Oracle server: the shared tables live in
-- schema ACCOUNT, which comes after each login's own schema on the search path.
DROP SCHEMA IF EXISTS account CASCADE;
CREATE SCHEMA account;
DO $$ BEGIN EXECUTE format('ALTER DATABASE %I SET search_path = "$user", account, public', current_database()); END $$;
SET search_path = account, public;

CREATE VIEW dual AS SELECT 'X'::varchar(1) AS dummy;

CREATE TABLE multicompany (
    firmnumber      varchar(10) PRIMARY KEY,
    firmname        varchar(100) NOT NULL,
    password        varchar(100),
    financialyear   varchar(9),
    oleclass        boolean NOT NULL DEFAULT false,
    hologinipfilter varchar(200),
    passgracedays   integer NOT NULL DEFAULT 30,
    disclaimer      text
);

CREATE TABLE usermaster (
    username       varchar(50) PRIMARY KEY,
    firmnumber     varchar(10) NOT NULL REFERENCES multicompany,
    employeeid     varchar(50),
    employeepass   varchar(100),
    lastlogin      timestamp,
    passchangedate date NOT NULL DEFAULT current_date
);

CREATE TABLE firmrights (
    firmnumber  varchar(10) NOT NULL,
    username    varchar(50) NOT NULL,
    menuname    varchar(100) NOT NULL,
    allowview   boolean NOT NULL DEFAULT true,
    allowadd    boolean NOT NULL DEFAULT false,
    allowedit   boolean NOT NULL DEFAULT false,
    allowdelete boolean NOT NULL DEFAULT false,
    PRIMARY KEY (firmnumber, username, menuname)
);

CREATE TABLE softwareinstall (
    username     varchar(50) NOT NULL,
    computername varchar(100) NOT NULL,
    ipaddress    varchar(50),
    installdate  timestamp NOT NULL DEFAULT now(),
    otpverified  varchar(1) NOT NULL DEFAULT 'N'
);

CREATE TABLE versionmaster (
    versionno   varchar(20) NOT NULL,
    versiondate timestamp NOT NULL DEFAULT now(),
    remarks     varchar(500)
);

CREATE TABLE branchmaster (
    firmnumber varchar(10) NOT NULL,
    branchcode varchar(20) NOT NULL,
    branchname varchar(100),
    regioncode varchar(20),
    PRIMARY KEY (firmnumber, branchcode)
);

CREATE TABLE clientmaster (
    firmnumber   varchar(10) NOT NULL,
    clientcode   varchar(20) NOT NULL,
    clientname   varchar(100) NOT NULL,
    branchcode   varchar(20),
    familycode   varchar(20),
    regioncode   varchar(20),
    category     integer NOT NULL DEFAULT 0,
    email        varchar(100),
    pan          varchar(10),
    bankcode     varchar(20),
    bankaccount  varchar(30),
    isnri        boolean NOT NULL DEFAULT false,
    nroaccount   boolean NOT NULL DEFAULT false,
    active       boolean NOT NULL DEFAULT true,
    createddate  date NOT NULL DEFAULT current_date,
    modifieddate date,
    PRIMARY KEY (firmnumber, clientcode)
);

-- one row a trade; quantity is negative for a sale
CREATE TABLE trades (
    tradeid        serial PRIMARY KEY,
    firmnumber     varchar(10) NOT NULL,
    financialyear  varchar(9),
    exchangecode   varchar(10) NOT NULL,
    segment        varchar(10) NOT NULL DEFAULT 'CM',
    booktypecode   varchar(10),
    settlementno   integer,
    tradedate      date NOT NULL,
    clientcode     varchar(20) NOT NULL,
    branchcode     varchar(20),
    productcode    varchar(20),
    terminalcode   varchar(20),
    scripcode      varchar(20) NOT NULL,
    quantity       numeric(18,4) NOT NULL,
    rate           numeric(18,4) NOT NULL,
    brokerage      numeric(18,4) NOT NULL DEFAULT 0,
    servicetax     numeric(18,4) NOT NULL DEFAULT 0,
    trxcharges     numeric(18,4) NOT NULL DEFAULT 0,
    sebifees       numeric(18,4) NOT NULL DEFAULT 0,
    stampduty      numeric(18,4) NOT NULL DEFAULT 0,
    online         boolean NOT NULL DEFAULT false
);

-- one row a ledger posting; amount is positive for a debit, negative for a credit
CREATE TABLE ledger (
    entryid       serial PRIMARY KEY,
    firmnumber    varchar(10) NOT NULL,
    financialyear varchar(9),
    voucherno     varchar(30),
    vouchertype   varchar(10),
    voucherdate   date NOT NULL,
    clientcode    varchar(20) NOT NULL,
    exchangecode  varchar(10),
    booktypecode  varchar(10),
    settlementno  integer,
    amount        numeric(18,4) NOT NULL,
    narration     varchar(500),
    reconciled    boolean NOT NULL DEFAULT false,
    bounced       boolean NOT NULL DEFAULT false
);

CREATE TABLE settlementmaster (
    firmnumber   varchar(10) NOT NULL,
    exchangecode varchar(10) NOT NULL,
    booktypecode varchar(10) NOT NULL,
    settlementno integer NOT NULL,
    startdate    date NOT NULL,
    enddate      date NOT NULL,
    payindate    date,
    payoutdate   date,
    PRIMARY KEY (firmnumber, exchangecode, booktypecode, settlementno)
);

CREATE TABLE holidaymaster (
    exchangecode varchar(10) NOT NULL,
    holidaydate  date NOT NULL,
    description  varchar(100),
    PRIMARY KEY (exchangecode, holidaydate)
);

CREATE TABLE setupparameters (
    firmnumber     varchar(10) NOT NULL,
    financialyear  varchar(9) NOT NULL,
    parametername  varchar(100) NOT NULL,
    parametervalue varchar(500),
    PRIMARY KEY (firmnumber, financialyear, parametername)
);

CREATE TABLE reportlayout (
    reportid   integer NOT NULL,
    reportname varchar(100) NOT NULL,
    username   varchar(50) NOT NULL,
    layoutdata text,
    saveddate  timestamp NOT NULL DEFAULT now(),
    PRIMARY KEY (reportid, reportname, username)
);

CREATE TABLE auditmenu (
    auditdate     timestamp NOT NULL DEFAULT now(),
    firmnumber    varchar(10),
    financialyear varchar(9),
    operator      varchar(50),
    menuname      varchar(100),
    operation     varchar(20)
);

CREATE TABLE auditdatabase (
    auditdate timestamp NOT NULL DEFAULT now(),
    operator  varchar(50),
    tablename varchar(100),
    operation varchar(20),
    oldvalue  text,
    newvalue  text
);

CREATE TABLE auditbranchmaster (
    auditdate  timestamp NOT NULL DEFAULT now(),
    operator   varchar(50),
    branchcode varchar(20),
    fieldname  varchar(100),
    oldvalue   varchar(500),
    newvalue   varchar(500)
);

-- status: P pending, A processed
CREATE TABLE paymentrequest (
    requestid     serial PRIMARY KEY,
    firmnumber    varchar(10) NOT NULL,
    financialyear varchar(9),
    clientcode    varchar(20) NOT NULL,
    productcode   integer NOT NULL DEFAULT 0,
    amount        numeric(18,4) NOT NULL,
    remarks       varchar(500),
    entrydoneat   varchar(50),
    optioncalled  varchar(50),
    requestdate   timestamp NOT NULL DEFAULT now(),
    status        varchar(1) NOT NULL DEFAULT 'P',
    processdate   timestamp
);

CREATE TABLE jobscheduler (
    jobname    varchar(100) PRIMARY KEY,
    joburl     varchar(500) NOT NULL,
    startdate  date,
    jobhour    integer,
    jobminute  integer,
    username   varchar(50),
    password   varchar(100),
    datastring varchar(100),
    frequency  varchar(20)
);


-- Margin funding rows saved by LD_MarginFundingSave: one row a client and scrip funded on a date under a product group.
CREATE TABLE marginfunding (
    firmnumber    varchar(10) NOT NULL,
    financialyear varchar(9),
    fundingdate   date NOT NULL,
    productgroup  integer NOT NULL DEFAULT 0,
    clientcode    varchar(20) NOT NULL,
    scripcode     varchar(20) NOT NULL,
    quantity      numeric(18,4) NOT NULL,
    rate          numeric(18,4) NOT NULL DEFAULT 0,
    fundedamount  numeric(18,4) NOT NULL DEFAULT 0,
    optiontype    varchar(20),
    createdby     varchar(50),
    createdon     timestamp NOT NULL DEFAULT now(),
    PRIMARY KEY (firmnumber, fundingdate, productgroup, clientcode, scripcode)
);

-- One row a run of the automatic ledger interface (LD_AutoPSGLInterface): the file written and whom to mail it to.
CREATE TABLE psglinterfacerun (
    runid         serial PRIMARY KEY,
    firmnumber    varchar(10),
    fromdate      date,
    todate        date,
    filename      varchar(200),
    totalrows     integer NOT NULL DEFAULT 0,
    sendemaildet  varchar(1000),
    runby         varchar(50),
    runon         timestamp NOT NULL DEFAULT now()
);

-- Reports (bllService1.Reports.cs): the debit/credit analysis rows that LD_DebtCrdtSave keeps,
-- one row a firm, analysis date and client; saving the same client and date again replaces the row.
CREATE TABLE debtcrdtanalysis (
    firmnumber      varchar(10) NOT NULL,
    financialyear   varchar(9),
    transactiondate date NOT NULL,
    clientcode      varchar(20) NOT NULL,
    amount          numeric(18,4) NOT NULL,
    remarks         varchar(500),
    datacriteria    varchar(200),
    sebiage         integer NOT NULL DEFAULT 0,
    savedby         varchar(50),
    saveddate       timestamp NOT NULL DEFAULT now(),
    PRIMARY KEY (firmnumber, transactiondate, clientcode)
);

-- MasterService: masters that several of its parts read. Each is added to by the part named beside it.
-- (h1) exchanges
CREATE TABLE exchangemaster (
    exchangecode varchar(10) PRIMARY KEY,
    exchangename varchar(100),
    segment      varchar(10) NOT NULL DEFAULT 'CM'
);
-- (h1) products
CREATE TABLE productmaster (
    productcode integer PRIMARY KEY,
    productname varchar(100) NOT NULL
);
-- (h5) securities
CREATE TABLE scripmaster (
    scripcode    varchar(20) PRIMARY KEY,
    scripname    varchar(100) NOT NULL,
    isin         varchar(12),
    exchangecode varchar(10)
);
-- (h6) the firm's banks
CREATE TABLE bankmaster (
    firmnumber varchar(10) NOT NULL,
    bankcode   varchar(20) NOT NULL,
    bankname   varchar(100),
    PRIMARY KEY (firmnumber, bankcode)
);
-- (h7) clients' bank accounts
CREATE TABLE clientbankaccount (
    firmnumber varchar(10) NOT NULL,
    clientcode varchar(20) NOT NULL,
    bankcode   varchar(20) NOT NULL,
    accountno  varchar(30) NOT NULL,
    ifsccode   varchar(11),
    PRIMARY KEY (firmnumber, clientcode, accountno)
);

-- MasterService masters, part h1 (tables below this line)
-- end of part h1

-- MasterService masters, part h2 (tables below this line)
-- terminals, with the split and login message that setTerm saves
CREATE TABLE terminalmaster (
    firmnumber    varchar(10) NOT NULL,
    terminalcode  varchar(20) NOT NULL,
    terminalname  varchar(100),
    exchangecode  varchar(10),
    branchcode    varchar(20),
    clientcode    varchar(20),
    splitterminal varchar(20),
    splitpercent  numeric(18,4),
    loginmessage  varchar(500),
    PRIMARY KEY (firmnumber, terminalcode)
);

CREATE TABLE filedirectory (
    firmnumber    varchar(10) NOT NULL,
    filetype      varchar(50) NOT NULL,
    directorypath varchar(500),
    PRIMARY KEY (firmnumber, filetype)
);

-- one row for each lookup value selected for a category ('' when none is)
CREATE TABLE rmscatlookup (
    firmnumber   varchar(10) NOT NULL,
    categorycode varchar(20) NOT NULL,
    categoryname varchar(100),
    lookupcode   varchar(20) NOT NULL DEFAULT '',
    PRIMARY KEY (firmnumber, categorycode, lookupcode)
);

CREATE TABLE rmschildcat (
    firmnumber   varchar(10) NOT NULL,
    childcode    varchar(20) NOT NULL,
    categorycode varchar(20) NOT NULL,
    childname    varchar(100),
    PRIMARY KEY (firmnumber, childcode)
);

CREATE TABLE notesprefixmaster (
    firmnumber     varchar(10) NOT NULL,
    exchangecode   varchar(10) NOT NULL,
    booktypecode   varchar(10) NOT NULL,
    groupcode      varchar(10) NOT NULL,
    settlementno   integer NOT NULL,
    billprefix     varchar(10),
    contractprefix varchar(10),
    deliveryprefix varchar(10),
    PRIMARY KEY (firmnumber, exchangecode, booktypecode, groupcode, settlementno)
);
-- end of part h2

-- MasterService masters, part h3 (tables below this line)
-- end of part h3

-- MasterService masters, part h4 (tables below this line)
-- end of part h4

-- MasterService masters, part h5 (tables below this line)
-- end of part h5

-- MasterService masters, part h6 (tables below this line)
-- end of part h6

-- MasterService masters, part h7 (tables below this line)
-- end of part h7
